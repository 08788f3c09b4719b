using UnityEngine;

/// <summary>
/// The game's levels, one per level prefab in Resources/Levels, and the last level played.
/// </summary>
public class GameLevelList {
    static GameLevelList _i;

    public static GameLevelList i {
        get {
            if (_i == null) {
                _i = new GameLevelList();
            }
            return _i;
        }
    }

    public static int numberOfLevels {
        get {
            return Resources.LoadAll<LevelPrefabController>("Levels").Length;
        }
    }

    public GameLevelInfo[] levels;
    public GameIntegerPreference lastPlayLevel = new GameIntegerPreference("lastPlayLevel", 0);

    GameLevelList() {
        levels = new GameLevelInfo[numberOfLevels];
        for (int id = 0; id < levels.Length; id++) {
            levels[id] = new GameLevelInfo(id);
        }
    }
}
