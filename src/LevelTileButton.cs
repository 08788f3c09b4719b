/*
 * One level tile on the map. SetView sets its open or closed image, star sprite and one-based
 * label, and touched forwards clicks to onButtonTouched, which the map panel subscribes to.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LevelTileButton : MonoBehaviour {
    public bool preOpen;
    public Text levelName;
    public Image image;
    public Sprite levelOpen;
    public Sprite levelClosed;
    public Image star;
    public Sprite starNone;
    public Sprite star0;
    public Sprite star1;
    public Sprite star2;
    public Sprite star3;

    public UnityEvent onButtonTouched = new UnityEvent();

    bool askForOpen;
    void Start() {
    }

    public void SetView(int levelID, int numberOfStar, bool preOpen) {
        this.preOpen = preOpen;
        image.sprite = preOpen ? levelOpen : levelClosed;
        // Zero stars show an empty-star sprite on an open tile and starNone on a closed one.
        // Counts above three still show star3, so 5 displays like 3.
        if (numberOfStar <= 0) {
            star.sprite = preOpen ? star0 : starNone;
        } else if (numberOfStar == 1) {
            star.sprite = star1;
        } else if (numberOfStar == 2) {
            star.sprite = star2;
        } else if (numberOfStar >= 3) {
            star.sprite = star3;
        }
        levelName.text = (levelID + 1).ToString();
    }

    public void touched() {
        onButtonTouched.Invoke();
    }
}
