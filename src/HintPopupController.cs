/*
 * Shows the current level's hint image, keeping the existing sprite when the level has none.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintPopupController : MonoBehaviour
{
    public Image hintImage;

    private void Start()
    {
        Sprite hint = GamePlayScene.levelInfo.getHintImage();
        if (hint != null)
        {
            hintImage.sprite = hint;
        }
    }
}
