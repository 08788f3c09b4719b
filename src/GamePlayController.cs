/*
 * Handles one gameplay scene: taking a life on entry, refunding it, going back to the level menu
 * and moving to the next level. It also holds the static GamePlayScene state that these methods
 * read.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayController : MonoBehaviour
{
    public static GamePlayController i;
    [System.NonSerialized]
    public bool gameHasPlayed;

    bool hadMinusLife;

    private void Awake()
    {
        // Sets the static instance that other code reaches as GamePlayController.i. Time scale is
        // reset to 1, in case an earlier scene left it changed.
        i = this;
        Time.timeScale = 1;
    }

    private void Update()
    {
    }

    public void UpdateMinusLife()
    {
        gameHasPlayed = true;
        // The flag is cleared as it is read, so only one life is taken per level entry. The
        // deduction only happens when at least one life is left.
        if (GamePlayScene.levelMinusLife)
        {
            GamePlayScene.levelMinusLife = false;
            float life = PlayLifePref.getLife();
            if (life >= 1)
            {
                hadMinusLife = true;
                PlayLifePref.setLife(life - 1);
                PlayLifeViewController.UpdateViewAll();
            }
        }
    }

    public void RestoreLife()
    {
        // Refunds at most the one life taken by UpdateMinusLife, and only if a life was actually
        // taken.
        if (hadMinusLife)
        {
            hadMinusLife = false;
            PlayLifePref.setLife(PlayLifePref.getLife() + 1);
        }
    }

    private void toLevelMenu()
    {
        // The logged label uses levelID plus one, so level id 0 is logged as "Level_1".
        FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Back_To_Menu, "Level_" + (GamePlayScene.levelInfo.levelID + 1));
        // Interstitial ads are only tried from level id 6 onward.
        if (GamePlayScene.levelInfo.levelID > 5)
        {
            InterstitialAds.LimitedShow();
        }
        SceneSwitch.loadLevelMenu();
    }

    public void backButton()
    {
        // A pre-use value of -1 makes TruckUpdater fall back to the current truck ID.
        ShopTruckList.setTruckPreuse(-1);
        ShopLineList.setLinePreuse(-1);
        toLevelMenu();
    }

    public void reloadCurrentLevelMinusLife()
    {
        FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Reset_Level, "Playing_" + (GamePlayScene.levelInfo.levelID+1));
        SceneSwitch.openLevel(GamePlayScene.levelInfo.levelID, true);
    }

    public void nextLevel()
    {
        // levelID plus two is the next level's number counted from 1.
        FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Start_Level, "Continuous_" + (GamePlayScene.levelInfo.levelID+2));
        // When there is no next sibling level, the player goes back to the level menu instead.
        if (GamePlayScene.levelInfo.getSibling(1) != null)
        {
            SceneSwitch.openLevel(GamePlayScene.levelInfo.levelID + 1, true);
        }
        else
        {
            SceneSwitch.loadLevelMenu();
        }
    }
}

/// <summary>
/// Static state shared across scenes: the level being played, and whether entering it should cost a
/// life.
/// </summary>
public static class GamePlayScene
{
    public static GameLevelInfo levelInfo = new GameLevelInfo(0);

    public static bool levelMinusLife = false;
}
