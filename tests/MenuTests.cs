// The start menu and level menu jobs, driven through the host, and the rules they rest on.
using System;
using System.IO;
using System.Threading;
using Firebase.Analytics;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test hands a static body to Sandbox.Run and drives the menus by scene path through Program,
/// then checks the UI, PlayerPrefs, the analytics log and the captured debug log.
/// </summary>
public class MenuTests
{
    static GameObject Go(string path) { return Program.Find(path); }
    /// <summary>
    /// A missing object counts as not shown, so assertions on destroyed popups or buttons return
    /// false instead of throwing.
    /// </summary>
    static bool Shown(string path) { GameObject go = Go(path); return go != null && go.activeInHierarchy; }
    static string Txt(string path) { return Go(path).GetComponent<Text>().text; }
    /// <summary>
    /// The click is refused with a failing assertion when the target is hidden or missing, so a
    /// test cannot pass by clicking something the player could not reach.
    /// </summary>
    static void Click(string path) { Assert.True(Shown(path), path + " is not shown"); Program.Run("click " + path); }
    /// <summary>
    /// Analytics entries are read under the same lock the list is guarded with, since they can be
    /// added from outside the test thread, and are joined so Contains can search them all at once.
    /// </summary>
    static string Analytics() { lock (FirebaseAnalytics.logged) return string.Join("\n", FirebaseAnalytics.logged); }
    /// <summary>
    /// The writer is wrapped in a synchronized one because debug output may come from more than one
    /// thread while the test reads it.
    /// </summary>
    static StringWriter CaptureLog() { StringWriter w = new StringWriter(); UnityEngine.Debug.output = TextWriter.Synchronized(w); return w; }
    /// <summary>
    /// Boot lands on the start menu; the one-second wait lets the level menu scene load and its
    /// fade-in finish before the caller looks at the map.
    /// </summary>
    static void ToLevelMenu() { Program.Boot(); Click("Canvas/Play"); Program.Run("wait 1"); }
    /// <summary>
    /// Board and level are zero-based child indexes, so Tile(2, 2) is the third tile of the third
    /// board, which the map labels "21".
    /// </summary>
    static string Tile(int board, int level) { return "Canvas/Map/Content/Board[" + board + "]/Level[" + level + "]"; }
    static string Sprite(string path) { return Go(path).GetComponent<Image>().sprite.name; }
    static float Fill(string lives) { return Go(lives + "/Heart").GetComponent<Image>().fillAmount; }
    static float BoardX(int board) { return Go("Canvas/Map/Content/Board[" + board + "]").transform.position.x; }
    static string Scene() { return SceneManager.GetActiveScene().name; }
    /// <summary>
    /// Parses a fixed "mm:ss" text, skipping the colon at index 2, so "14:59" gives 14 * 60 + 59 =
    /// 899.
    /// </summary>
    static int Seconds(string mmss) { return int.Parse(mmss.Substring(0, 2)) * 60 + int.Parse(mmss.Substring(3)); }
    static void NoErrors() { Assert.Empty(Engine.exceptions); }

    [Fact] public void StartInitialisesServicesAndShowsStates() => Sandbox.Run(StartBody);
    static void StartBody()
    {
        StringWriter log = CaptureLog();
        Program.Boot();
        // Polls for up to 500 * 10 ms = 5 s because the user id reaches analytics asynchronously
        // after boot.
        for (int i = 0; i < 500 && !Analytics().Contains("user id"); i++) Thread.Sleep(10);
        string id = PlayerPrefs.GetString("userID");
        Assert.Matches("^[A-Z0-9]{12}$", id);
        Assert.Contains("collection on", Analytics());
        Assert.Contains("user id " + id, Analytics());
        Assert.True(Facebook.Unity.FB.IsInitialized);
        foreach (string ad in new[] { "rewarded video loaded", "interstitial loaded", "banner loaded" }) Assert.Contains("[ads] " + ad, log.ToString());
        Assert.NotNull(IAP.instance);
        Assert.Contains("[store] initialized with 2 products", log.ToString());
        Assert.Equal("0", Txt("Canvas/Coins/Value"));
        Assert.Equal("FULL", Txt("Canvas/Lives/Time"));
        Assert.True(Shown("Canvas/Sound/On") && !Shown("Canvas/Sound/Off"));
        Assert.True(Shown("Canvas/Music/On") && !Shown("Canvas/Music/Off"));
        // Back from the level menu: still one background music, one IAP, one exit tracker.
        Click("Canvas/Play");
        Program.Run("wait 1");
        Click("Canvas/Menu/Back");
        Program.Run("wait 1");
        Assert.Equal("StartMenu", Scene());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<BackgroundMusicController>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<IAP>());
        Assert.Single(UnityEngine.Object.FindObjectsOfType<ApplicationExitTracker>());
        NoErrors();
    }

    [Fact] public void SoundAndMusicTogglesSaveAndSetVolumes() => Sandbox.Run(SoundBody);
    static void SoundBody()
    {
        Program.Boot();
        // Looked up once and reused after the scene reload below, so this music object must
        // survive the reload.
        AudioSource music = GameObject.Find("Background Music").GetComponent<AudioSource>();
        // Any button click plays the click sound, so Refill serves here only to make one click
        // happen.
        Click("Canvas/Refill");
        AudioSource click = ButtonSoundController.i.audioSource;
        Assert.Equal("click", Assert.Single(click.oneShots).name);
        Program.Run("wait 0.1");
        Assert.Equal(1f, click.volume);

        Click("Canvas/Sound/On");
        // Turning sound off saves 0 under "sound" and mutes only the click source; the music
        // volume stays at 1.
        Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
        Assert.Equal(0f, click.volume);
        Assert.True(Shown("Canvas/Sound/Off") && !Shown("Canvas/Sound/On"));
        Assert.Equal(1f, music.volume);

        Click("Canvas/Music/On");
        Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
        Assert.Equal(0f, music.volume);
        Assert.True(Shown("Canvas/Music/Off"));

        // A new scene shows the saved states; turning back on restores the volumes.
        SceneSwitch.loadStartMenu();
        Engine.RunFrames(3);
        Assert.True(Shown("Canvas/Sound/Off") && Shown("Canvas/Music/Off"));
        Click("Canvas/Sound/Off");
        Click("Canvas/Music/Off");
        Assert.Equal(1f, click.volume);
        Assert.Equal(1f, music.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("sound", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("music", 0));
        NoErrors();
    }

    [Fact] public void CoinViewFormatsCountsUpAndOpensShopTabs() => Sandbox.Run(CoinsBody);
    static void CoinsBody()
    {
        // Four digits show without separators at font size 93.
        CoinPref.addCoin(9999);
        Program.Boot();
        Text value = Go("Canvas/Coins/Value").GetComponent<Text>();
        Assert.Equal("9999", value.text);
        Assert.Equal(93, value.fontSize);

        // 9999 + 990001 = 1,000,000, which gets thousands separators and the smaller font size 62.
        CoinPref.addCoin(990001);
        CoinViewController.UpdateUIAll();
        // Part way through, the shown value is between the old and new balance, so the coin text
        // counts up over time instead of jumping.
        Engine.RunSeconds(0.3f);
        int shown = int.Parse(value.text.Replace(",", ""));
        Assert.InRange(shown, 10000, 999999);
        Engine.RunSeconds(0.5f);
        Assert.Equal("1,000,000", value.text);
        Assert.Equal(62, value.fontSize);

        // The "+" button opens the coin shop on its Coins tab, while the Shop button opens it on
        // its Packs tab.
        Click("Canvas/Coins/+");
        Assert.True(Shown("Canvas/Shop Coin(Clone)/Coins") && !Shown("Canvas/Shop Coin(Clone)/Packs"));
        Click("Canvas/Shop Coin(Clone)/Close");
        Assert.Null(Go("Canvas/Shop Coin(Clone)"));
        Click("Canvas/Coins/Shop");
        Assert.True(Shown("Canvas/Shop Coin(Clone)/Packs") && !Shown("Canvas/Shop Coin(Clone)/Coins"));
        NoErrors();
    }

    [Fact] public void FreeCoinVideoGivesThreeHundredThenCountsDown() => Sandbox.Run(FreeCoinBody);
    static void FreeCoinBody()
    {
        Program.Boot();
        Assert.True(Shown("Canvas/Free Coin/Video"));
        Click("Canvas/Free Coin/Video");
        Program.Run("wait 1");
        // One rewarded video adds 300 coins.
        Assert.Equal(300, CoinPref.getCoin());
        Assert.Equal("300", Txt("Canvas/Coins/Value"));
        Assert.Contains("Buy_Coin=S_FreeCoin", Analytics());
        Assert.False(Shown("Canvas/Free Coin/Video"));
        // The countdown is 605 seconds; after about one second of waiting it reads 10:04.
        Assert.Equal("10:04", Txt("Canvas/Free Coin/Countdown(Clone)"));
        Assert.InRange(FreeCoinPref.getTime(), 0f, 5f);
        NoErrors();
    }

    [Fact] public void FreeCoinVideoReturnsWhen605SecondsHavePassed() => Sandbox.Run(FreeCoinWaitBody);
    static void FreeCoinWaitBody()
    {
        // The stored value is seconds since DateTime ticks begin, written as text, so now minus
        // 600 means the video was watched 600 seconds ago.
        PlayerPrefs.SetString("freeCoin", (DateTime.UtcNow.Ticks / 1e7 - 600).ToString());
        Program.Boot();
        Assert.InRange(FreeCoinPref.getTime(), 600f, 601f);
        Assert.False(Shown("Canvas/Free Coin/Video"));
        // 605 - 600 leaves 4 or 5 seconds depending on timing, hence either last digit.
        Assert.Matches("^00:0[45]$", Txt("Canvas/Free Coin/Countdown(Clone)"));
        Program.Run("wait 4");
        Assert.False(Shown("Canvas/Free Coin/Video"));
        // The clock moves on while the countdown runs: its end brings the video back.
        PlayerPrefs.SetString("freeCoin", (DateTime.UtcNow.Ticks / 1e7 - 606).ToString());
        Program.Run("wait 2");
        Assert.True(Shown("Canvas/Free Coin/Video"));
        NoErrors();
    }

    [Fact] public void LivesShowAndRefillAlertBuysWithCoinsOnly() => Sandbox.Run(LivesBody);
    static void LivesBody()
    {
        // 2.25 lives with 4999 coins, one coin short of the 5000 refill price.
        PlayLifePref.setLife(2.25);
        CoinPref.addCoin(4999);
        Program.Boot();
        int left = Seconds(Txt("Canvas/Lives/Time"));
        // The Life pref reference elsewhere fills 1.5 lives in 30 minutes, so one life takes 1200
        // s; the missing 0.75 of a life is 900 s.
        Assert.InRange(left, 899, 900);
        // The heart fill is 0.05 + 0.02 per whole life + 0.164 per life: 0.05 + 0.04 + 0.369 =
        // 0.459.
        Assert.Equal(0.05f + 0.02f * 2 + 0.164f * 2.25f, Fill("Canvas/Lives"), 3);
        Program.Run("wait 2");
        Assert.Equal(left - 2, Seconds(Txt("Canvas/Lives/Time")));

        Click("Canvas/Refill");
        Assert.True(Shown("Canvas/Refill Life/Content") && !Shown("Canvas/Refill Life/Content Full"));
        Click("Canvas/Refill Life/Content/Buy");
        // The real-money Buy fails because the fake store has not approved the item, and the
        // failure is logged to analytics.
        Assert.Contains("Purchase=Fail_refilllive", Analytics());
        // With 4999 coins the coin refill opens the shop and leaves the lives unchanged.
        Click("Canvas/Refill Life/Content/Buy 5000");
        Assert.NotNull(Go("Canvas/Shop Coin(Clone)"));
        Assert.InRange(PlayLifePref.getLife(), 2.2f, 2.3f);
        Click("Canvas/Shop Coin(Clone)/Close");

        CoinPref.addCoin(201);
        // 5000 + 200 = 5200 coins, so the refill succeeds, leaves 200 and fills lives to the cap
        // of 5.
        Click("Canvas/Refill Life/Content/Buy 5000");
        Assert.Equal(200, CoinPref.getCoin());
        Assert.Equal(5f, PlayLifePref.getLife());
        Assert.True(Shown("Canvas/Refill Life/Content Full") && !Shown("Canvas/Refill Life/Content"));
        Click("Canvas/Refill Life/Content Full/OK");
        Assert.False(Shown("Canvas/Refill Life"));
        NoErrors();
        // The views show the full lives (the dying countdown tweens must not write the old values back).
        Assert.Equal("FULL", Txt("Canvas/Lives/Time"));
        // At 5 lives the fill is 0.05 + 0.02 * 5 + 0.164 * 5 = 0.97.
        Assert.Equal(0.97f, Fill("Canvas/Lives"), 3);
        Program.Run("wait 1");
        Assert.Equal("200", Txt("Canvas/Coins/Value"));
    }

    [Fact] public void PlayLifePrefFillsOverTimeAndCountsBackClockAsEmpty() => Sandbox.Run(LifePrefBody);
    static void LifePrefBody()
    {
        Assert.Equal(5f, PlayLifePref.getLife());
        double now = DateTime.UtcNow.Ticks / 1e7;
        // Life stores a past timestamp as text; 30 minutes back reads as 1.5 lives, so one life
        // fills per 20 minutes.
        PlayerPrefs.SetString("Life", (now - 30 * 60).ToString());
        Assert.Equal(1.5f, PlayLifePref.getLife(), 2);
        // Taking one life leaves 1.5 - 1 = 0.5.
        PlayLifePref.minusLife();
        Assert.Equal(0.5f, PlayLifePref.getLife(), 2);
        // Values above the cap read back as 5.
        PlayLifePref.setLife(9);
        Assert.Equal(5f, PlayLifePref.getLife());
        // A timestamp in the future, as after the clock is set back, reads as zero lives.
        PlayerPrefs.SetString("Life", (now + 60).ToString());
        Assert.Equal(0f, PlayLifePref.getLife());
        // With UsePlayLife off every read reports full lives whatever is stored.
        StartMenuController.UsePlayLife = false;
        Assert.Equal(5f, PlayLifePref.getLife());
    }

    [Fact] public void RemoveAdsChangesNothingUnpaidAndRemovesButtonAndMarksWhenPaid() => Sandbox.Run(RemoveAdsBody);
    static void RemoveAdsBody()
    {
        Program.Boot();
        Click("Canvas/RemoveAds");
        Program.Run("wait 1");
        Assert.True(Shown("Canvas/RemoveAds") && Shown("Canvas/Ads Mark"));
        Assert.Contains("Purchase=Fail_removeads", Analytics());
        Assert.False(RemoveAdsPref.isAdsRemoved());

        // ApproveForTest lets the next purchase of this id succeed in the fake store.
        FakeStore.ApproveForTest("removeads");
        Click("Canvas/RemoveAds");
        Program.Run("wait 1");
        Assert.Null(Go("Canvas/RemoveAds"));
        // A paid purchase stores this value under "removeads".
        Assert.Equal(1234, PlayerPrefs.GetInt("removeads"));
        // After a reload neither the button nor the ads mark is built, so the stored purchase is
        // read on scene start.
        SceneSwitch.loadStartMenu();
        Engine.RunFrames(3);
        Assert.Null(Go("Canvas/RemoveAds"));
        Assert.Null(Go("Canvas/Ads Mark"));
        NoErrors();
    }

    [Fact] public void ClearDataThenCreditsRestoreAndMenu() => Sandbox.Run(CreditsBody);
    static void CreditsBody()
    {
        StringWriter log = CaptureLog();
        FakeStore.ApproveForTest("removeads");
        CoinPref.addCoin(500);
        Program.Boot();
        // The purchase is approved before boot, so this click buys it; Clear Data then wipes all
        // prefs, coins included, and asks the application to quit.
        Click("Canvas/RemoveAds");
        Click("Canvas/Clear Data");
        Assert.True(Application.quitRequested);
        Assert.False(PlayerPrefs.HasKey("removeads"));
        Assert.Equal(0, CoinPref.getCoin());

        Click("Canvas/Credits");
        // Restore replays the store's owned items, which writes the removeads pref again.
        Click("Canvas/Credits Popup/Restore");
        Assert.Contains("[store] restore: removeads", log.ToString());
        Assert.Equal(1234, PlayerPrefs.GetInt("removeads"));

        GameObject canvas = Go("Canvas");
        Click("Canvas/Credits Popup/Menu");
        Engine.RunFrames(2);
        // Unity's overloaded equality treats a destroyed object as null, so this shows the old
        // canvas was destroyed by the reload; Assert.Null would not see that.
        Assert.True(canvas == null);
        Assert.Equal("StartMenu", Scene());
        Assert.False(Shown("Canvas/Credits Popup"));
        NoErrors();
    }

    [Fact] public void RateMeOpensStoreOnceLaterAndNever() => Sandbox.Run(RateBody);
    static void RateBody()
    {
        StringWriter log = CaptureLog();
        Program.Boot();
        Click("Canvas/Rate");
        // Later closes the popup without marking the game as rated.
        Click("Canvas/Rate Me/Later");
        Assert.False(Shown("Canvas/Rate Me"));
        Assert.False(RateMeController.isRated());

        SceneSwitch.loadStartMenu();
        Engine.RunFrames(3);
        Click("Canvas/Rate");
        Click("Canvas/Rate Me/Rate");
        Assert.False(Shown("Canvas/Rate Me"));
        Assert.True(RateMeController.isRated());

        SceneSwitch.loadStartMenu();
        Engine.RunFrames(3);
        // Once rated, pressing Rate again in this scene adds no second store link to the log.
        Click("Canvas/Rate");
        Click("Canvas/Rate Me/Rate");
        Assert.Single(log.ToString().Split('\n'), l => l.StartsWith("[url] market://details?id=com.example.game"));
        // Deleting this key clears the rated flag so the Never choice can be tried.
        PlayerPrefs.DeleteKey("rate me");
        SceneSwitch.loadStartMenu();
        Engine.RunFrames(3);
        Click("Canvas/Rate");
        Click("Canvas/Rate Me/Never");
        Assert.False(Shown("Canvas/Rate Me"));
        Assert.True(RateMeController.isRated());
        // Never marks the game rated without opening any link, so the single link from the first
        // Rate stays the only one.
        Assert.Single(log.ToString().Split('\n'), l => l.StartsWith("[url]"));
        NoErrors();
    }

    [Fact] public void LevelMapBuildsBoardsTilesLocksAndShowsLives() => Sandbox.Run(MapBody);
    static void MapBody()
    {
        ToLevelMenu();
        Assert.True(Shown("Canvas/Menu/PlayLife") && !Shown("Canvas/Menu/Title"));
        Assert.Equal("FULL", Txt("Canvas/Menu/PlayLife/Time"));
        // Three boards: the first two hold nine levels each, numbered 1 to 18, and the third holds
        // only levels 19 to 21, so its fourth tile is absent.
        Assert.Equal(3, Go("Canvas/Map/Content").transform.childCount);
        for (int b = 0; b < 3; b++) Assert.Equal((b + 1).ToString(), Txt("Canvas/Map/Content/Board[" + b + "]/Title"));
        Assert.Null(Go(Tile(2, 3)));
        Assert.Equal("1", Txt(Tile(0, 0) + "/Name"));
        Assert.Equal("21", Txt(Tile(2, 2) + "/Name"));
        // On fresh data only the first level is open, with zero stars; later levels are closed and
        // show no star sprite.
        Assert.Equal("level open", Sprite(Tile(0, 0)));
        Assert.Equal("star 0", Sprite(Tile(0, 0) + "/Star"));
        Assert.Equal("level closed", Sprite(Tile(0, 1)));
        Assert.Equal("star none", Sprite(Tile(0, 1) + "/Star"));

        Assert.False(Shown("Canvas/Map/Content/Board[0]/Lock") || Shown("Canvas/Map/Content/Board[1]/Lock"));
        // The first two packages are marked as owned in prefs when the map is built; only the
        // third board is locked.
        Assert.True(PlayerPrefs.HasKey("LevelPackage1") && PlayerPrefs.HasKey("LevelPackage2"));
        string lockPath = "Canvas/Map/Content/Board[2]/Lock";
        Assert.True(Shown(lockPath + "/Buy Coin"));
        // The third board needs 70 stars or 3000 coins.
        Assert.Equal("0/70", Txt(lockPath + "/Content/Stars"));
        Assert.Equal("Need 70 star to play level 19 - 21", Txt(lockPath + "/Content/Description"));
        Assert.Equal("3000", Txt(lockPath + "/Content/Price"));
        NoErrors();
    }

    [Fact] public void MapTilesOpenAfterPassedOrPreopenedLevelsAndStarGateHolds() => Sandbox.Run(GateBody);
    static void GateBody()
    {
        Program.Boot();
        // Every level gets three stars: 21 levels * 3 = 63, still under the 70-star gate, so the
        // third board stays locked and its package key is never written.
        foreach (GameLevelInfo level in GameLevelList.i.levels) level.setStars(new[] { true, true, true });
        GameLevelList.i.levels[0].addPassCount();
        GameLevelList.i.levels[4].setLevelPreOpen();
        Click("Canvas/Play");
        Program.Run("wait 1");
        // A level opens after the previous one is passed, as level 2 here, or when it was
        // preopened, as level 5; level 3 stays closed despite its stars.
        Assert.Equal("level open", Sprite(Tile(0, 1)));
        Assert.Equal("level closed", Sprite(Tile(0, 2)));
        Assert.Equal("level open", Sprite(Tile(0, 4)));
        Assert.Equal("star 3", Sprite(Tile(0, 2) + "/Star"));
        Assert.Equal("63/70", Txt("Canvas/Map/Content/Board[2]/Lock/Content/Stars"));
        Assert.True(Shown("Canvas/Map/Content/Board[2]/Lock"));
        Assert.False(PlayerPrefs.HasKey("LevelPackage3"));
        NoErrors();
    }

    [Fact] public void MapCentresOnLastPlayedBoardFadesInAndScalesBoards() => Sandbox.Run(CentreBody);
    static void CentreBody()
    {
        Program.Boot();
        // Value 10 falls in the second board, which the map centres on.
        GameLevelList.i.lastPlayLevel.value = 10;
        Click("Canvas/Play");
        CanvasGroup group = Go("Canvas/Map").GetComponent<CanvasGroup>();
        // The map starts fully transparent and fades in within a second.
        Assert.Equal(0f, group.alpha);
        Program.Run("wait 1");
        Assert.Equal(1f, group.alpha);
        Assert.Equal(0f, BoardX(1), 2);
        // The centred board is at scale 1 and full title alpha, its neighbours at 0.5 in both.
        Assert.Equal(1f, Go("Canvas/Map/Content/Board[1]").transform.localScale.x, 3);
        Assert.Equal(0.5f, Go("Canvas/Map/Content/Board[0]").transform.localScale.x, 3);
        Assert.Equal(1f, Go("Canvas/Map/Content/Board[1]/Title").GetComponent<Text>().color.a, 3);
        Assert.Equal(0.5f, Go("Canvas/Map/Content/Board[2]/Title").GetComponent<Text>().color.a, 3);
        NoErrors();
    }

    [Fact] public void ScrollButtonsAndDragSnapBoards() => Sandbox.Run(ScrollBody);
    static void ScrollBody()
    {
        ToLevelMenu();
        Assert.Equal(0f, BoardX(0), 2);
        Click("Canvas/Map/Scroll Buttons/Right");
        Program.Run("wait 0.1");
        // Part way through the snap the board is still moving: between 0.01 and 9 units from
        // centre.
        Assert.InRange(BoardX(1), 0.01f, 9f);
        Program.Run("wait 0.5");
        Assert.Equal(0f, BoardX(1), 2);
        Click("Canvas/Map/Scroll Buttons/Left");
        Program.Run("wait 0.5");
        Assert.Equal(0f, BoardX(0), 2);

        // A slow drag of most of a board leftwards snaps to the nearest board, the second.
        Program.Run("press 900 1000");
        // Drags in 50-pixel steps from 900 to 200, then holds still for half a second so the
        // release carries no fling speed and only the nearest board decides the snap.
        for (int x = 850; x >= 200; x -= 50) Program.Run("drag " + x + " 1000");
        Program.Run("wait 0.5");
        Program.Run("drag 200 1000");
        Program.Run("release");
        Program.Run("wait 1");
        Assert.Equal(0f, BoardX(1), 2);
        NoErrors();
    }

    [Fact] public void ScrollSnapClampsAndScaleCurve() => Sandbox.Run(CurveBody);
    static void CurveBody()
    {
        ToLevelMenu();
        ScrollRectChildScale scale = Go("Canvas/Map").GetComponent<ScrollRectChildScale>();
        // Offsets up to half of the 500 width keep scale 1; 375 gives 0.75, and 600, beyond the
        // width, gives the lowest scale 0.5.
        Assert.Equal(1f, scale.getScale(-250, 500), 3);
        Assert.Equal(0.75f, scale.getScale(375, 500), 3);
        Assert.Equal(0.5f, scale.getScale(-600, 500), 3);
        ScrollRectButtonController buttons = Go("Canvas/Map/Scroll Buttons").GetComponent<ScrollRectButtonController>();
        // Index 7 is past the last board and ends on board 2; below, -3 ends on board 0, so the
        // target index is clamped to the children.
        buttons.setMidChild(7, 0.2f);
        Engine.RunSeconds(0.5f);
        Assert.Equal(0f, BoardX(2), 2);
        Assert.Equal(Go("Canvas/Map/Content/Board[2]").transform, buttons.getMidChild());
        buttons.setMidChild(-3, 0.2f);
        Engine.RunSeconds(0.5f);
        Assert.Equal(0f, BoardX(0), 2);
        NoErrors();
    }

    [Fact] public void OpenTileShowsDescriptionThenPlaysUnlessUnderOneLife() => Sandbox.Run(ChooseBody);
    static void ChooseBody()
    {
        // Below one whole life, an open tile shows the refill alert instead of the level
        // description.
        PlayLifePref.setLife(0.9);
        ToLevelMenu();
        Click(Tile(0, 0));
        Assert.True(Shown("Canvas/Refill Life"));
        Assert.False(Shown("Canvas/Level Description"));
        Click("Canvas/Refill Life/Content/OK");

        PlayLifePref.setLife(5);
        Click(Tile(0, 0));
        Assert.True(Shown("Canvas/Level Description"));
        Assert.Equal("Level 1", Txt("Canvas/Level Description/Level Name"));
        // Level 1 is described with a 30 s time limit and 2 lines.
        Assert.Equal("30s", Txt("Canvas/Level Description/Time"));
        Assert.Equal("2", Txt("Canvas/Level Description/Line"));
        Click("Canvas/Level Description/Play");
        Program.Run("wait 0.5");
        Assert.Equal("Game", Scene());
        Assert.Equal(0, GamePlayScene.levelInfo.levelID);
        // Starting from the description passes level id 0 to the game scene and charges a life.
        Assert.True(GamePlayScene.levelMinusLife);
        Assert.Contains("Start_Level=Start_1", Analytics());
        NoErrors();
    }

    [Fact] public void LockedTileUnlocksWithCoinsOrVideo() => Sandbox.Run(UnlockBody);
    static void UnlockBody()
    {
        ToLevelMenu();
        Click(Tile(0, 1));
        Assert.True(Shown("Canvas/Level Preopen"));
        Assert.Equal("Unlock level 2", Txt("Canvas/Level Preopen/Description"));
        // Unlocking level 2 costs 1000 coins; with none the shop opens and the scene stays on the
        // level menu.
        Assert.Equal("1000", Txt("Canvas/Level Preopen/Coin Price"));
        Click("Canvas/Level Preopen/Coins");
        Assert.NotNull(Go("Canvas/Shop Coin(Clone)"));
        Assert.Equal("LevelMenu", Scene());

        CoinPref.addCoin(1200);
        Click("Canvas/Level Preopen/Coins");
        Program.Run("wait 0.5");
        Assert.Equal("Game", Scene());
        // 1200 - 1000 leaves 200; the level is marked preopened and started at once.
        Assert.Equal(200, CoinPref.getCoin());
        Assert.Equal(1, GamePlayScene.levelInfo.levelID);
        Assert.True(GameLevelList.i.levels[1].isLevelPreopen());

        SceneSwitch.loadLevelMenu();
        Engine.RunSeconds(1);
        Assert.Equal("level open", Sprite(Tile(0, 1)));
        Click(Tile(0, 2));
        // The video path preopens and starts level 3 without spending coins, so the balance stays
        // 200.
        Click("Canvas/Level Preopen/Video");
        Program.Run("wait 0.5");
        Assert.Equal("Game", Scene());
        Assert.Equal(2, GamePlayScene.levelInfo.levelID);
        Assert.True(GameLevelList.i.levels[2].isLevelPreopen());
        Assert.Equal(200, CoinPref.getCoin());
        NoErrors();
    }

    [Fact] public void BuyPackageWithCoinsOrOpenShop() => Sandbox.Run(PackageBody);
    static void PackageBody()
    {
        CoinPref.addCoin(2999);
        ToLevelMenu();
        string lockPath = "Canvas/Map/Content/Board[2]/Lock";
        // 2999 is one coin short of the 3000 package price, so the shop opens and the lock stays.
        Click(lockPath + "/Buy Coin");
        Assert.NotNull(Go("Canvas/Shop Coin(Clone)"));
        Assert.True(Shown(lockPath));
        Click("Canvas/Shop Coin(Clone)/Close");

        // 2999 + 501 = 3500 buys the package, leaves 500 and writes the LevelPackage3 key.
        CoinPref.addCoin(501);
        Click(lockPath + "/Buy Coin");
        Assert.False(Shown(lockPath));
        Assert.Equal(500, CoinPref.getCoin());
        Assert.True(PlayerPrefs.HasKey("LevelPackage3"));
        Assert.Contains("Buy_Coin=Success_3000_Level_Package_LevelPackage3", Analytics());
        NoErrors();
        Program.Run("wait 1");
        Assert.Equal("500", Txt("Canvas/Coins/Value"));
    }

    [Fact] public void CoinPrefEncodesBalanceAndClampsAtZero() => Sandbox.Run(CoinPrefBody);
    static void CoinPrefBody()
    {
        Assert.Equal(0, CoinPref.getCoin());
        CoinPref.addCoin(1234);
        Assert.Equal(1234, CoinPref.getCoin());
        // The balance is stored under "abcd" in a form that does not contain the plain number.
        Assert.DoesNotContain("1234", PlayerPrefs.GetString("abcd"));
        // Spending more than the balance clamps it at 0 instead of going negative.
        CoinPref.addCoin(-5000);
        Assert.Equal(0, CoinPref.getCoin());
        // An unreadable stored value reads as 0.
        PlayerPrefs.SetString("abcd", "not a balance");
        Assert.Equal(0, CoinPref.getCoin());
    }

    [Fact] public void BillingAnswersUnpaidUnlessApproved() => Sandbox.Run(BillingBody);
    static void BillingBody()
    {
        bool? answer = null;
        // Before boot the store is not initialized and the callback runs at once with false.
        IAP.buy("refilllive", ok => answer = ok);
        Assert.False(answer);
        Program.Boot();
        // Unapproved and unknown ids all answer false.
        foreach (string id in new[] { "refilllive", "removeads", "unknown" })
        {
            answer = null;
            IAP.buy(id, ok => answer = ok);
            Assert.False(answer);
        }
        FakeStore.ApproveForTest("refilllive");
        IAP.buy("refilllive", ok => answer = ok);
        Assert.True(answer);
        Assert.Contains("Purchase=Success_refilllive", Analytics());
        // Approving a purchase of one id does not mark ads as removed.
        Assert.False(RemoveAdsPref.isAdsRemoved());
    }
}
