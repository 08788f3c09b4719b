using UnityEngine;

/// <summary>
/// One level's saved progress; every value lives in PlayerPrefs under "level_" + levelID + ....
/// </summary>
public class GameLevelInfo {
    public int levelID;

    GameStringPreference stars;
    GameIntegerPreference passCount;
    GameBooleanPreference preOpen;
    GameFloatPreference passedTime;
    GameIntegerPreference passedLines;

    public GameLevelInfo(int levelID) {
        this.levelID = levelID;
        string key = "level_" + levelID;
        stars = new GameStringPreference(key + "_stars", "000");
        passCount = new GameIntegerPreference(key + "_passCount", 0);
        preOpen = new GameBooleanPreference(key + "_preopen", false);
        passedTime = new GameFloatPreference(key + "_passedTime", 0);
        passedLines = new GameIntegerPreference(key + "_passedLines", 0);
    }

    /// <summary>
    /// Solved, time and lines stars, stored as a text like "101".
    /// </summary>
    public bool[] getStars() {
        string text = stars.value ?? string.Empty;
        bool[] result = new bool[3];
        for (int i = 0; i < result.Length; i++) {
            result[i] = i < text.Length && text[i] == '1';
        }
        return result;
    }

    /// <summary>
    /// Stars are kept at their best: a star once won is never lost.
    /// </summary>
    public void setStars(bool[] newStars) {
        bool[] best = getStars();
        string text = string.Empty;
        for (int i = 0; i < best.Length; i++) {
            bool won = best[i] || (newStars != null && i < newStars.Length && newStars[i]);
            text += won ? "1" : "0";
        }
        stars.value = text;
    }

    public bool levelPassed() {
        return getPassCount() > 0;
    }

    public int getPassCount() {
        return passCount.value;
    }

    public void addPassCount() {
        passCount.value = passCount.value + 1;
    }

    public bool isLevelPreopen() {
        return preOpen.value;
    }

    public void setLevelPreOpen() {
        preOpen.value = true;
    }

    public void setPassedTime(float time) {
        passedTime.value = time;
    }

    public void setPassedLines(int lines) {
        passedLines.value = lines;
    }

    public LevelPrefabController getLevelPrefab() {
        return Resources.Load<LevelPrefabController>("Levels/" + (levelID + 1));
    }

    public Sprite getHintImage() {
        return Resources.Load<Sprite>("Hints/" + (levelID + 1));
    }

    /// <summary>
    /// The level offset places away, or null past either end of the list.
    /// </summary>
    public GameLevelInfo getSibling(int offset) {
        GameLevelInfo[] levels = GameLevelList.i.levels;
        int index = levelID + offset;
        if (index < 0 || index >= levels.Length) {
            return null;
        }
        return levels[index];
    }
}
