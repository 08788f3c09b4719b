/*
 * Fills one achievement row with its text and a completed or failed mark, showing the slice text
 * only on failure.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCompleteAchievementController : MonoBehaviour {
    public Text content;

    public Image markImage;
    public Sprite markCompleted;
    public Sprite markFail;

    public Transform sliceText;

    void Start() {
    }

    /// <summary>
    /// Both branches set the sprite and the slice visibility, so the same row can be set again in
    /// either state.
    /// </summary>
    public void setView(string contentText, bool completed) {
        content.text = contentText;
        if (completed) {
            markImage.sprite = markCompleted;
            sliceText.gameObject.SetActive(false);
        } else {
            markImage.sprite = markFail;
            sliceText.gameObject.SetActive(true);
        }
    }
}
