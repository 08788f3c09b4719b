/*
 * Fills a popup with a level's number, solve time and line count from its prefab, then starts that
 * level when play is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDescriptionPopupController : MonoBehaviour {
    public Text levelName;
    public Text time;
    public Text line;
    public Popup popup;
    int levelID;

    void Start() {

    }

    public void show(int levelID) {
        this.levelID = levelID;
        LevelPrefabController info = GameLevelList.i.levels[levelID].getLevelPrefab();
        levelName.text = "Level " + (levelID + 1).ToString();
        // Shows one second less than the prefab's solveTime, so 31 is shown as "30s".
        time.text = (info.solveTime - 1).ToString() + "s";
        line.text = info.solveLines.ToString();
        popup.show();
    }

    public void playButton() {
        // Uses the levelID stored by the last show call.
        SceneSwitch.openLevel(levelID, true);
        FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Start_Level, "Start_" + (levelID + 1));
    }
}
