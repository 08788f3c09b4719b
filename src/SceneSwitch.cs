using UnityEngine.SceneManagement;

public static class SceneSwitch {

    public static void loadStartMenu() {
        SceneManager.LoadScene("StartMenu");
    }

    public static void loadLevelMenu() {
        SceneManager.LoadScene("LevelMenu");
    }

    /// <summary>
    /// Opens the Game scene on levelID; minusLife tells the scene whether playing it costs a life.
    /// </summary>
    public static void openLevel(int levelID, bool minusLife = false) {
        GamePlayScene.levelInfo = GameLevelList.i.levels[levelID];
        GamePlayScene.levelMinusLife = minusLife;
        GameLevelList.i.lastPlayLevel.value = levelID;
        SceneManager.LoadScene("Game");
    }
}
