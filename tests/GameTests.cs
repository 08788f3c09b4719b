/*
 * Drives the Game scene the way a player would and checks the results. Input goes through the
 * host's text commands: press, drag, release, move, wait, click, pause and resume. Setup and
 * checks also use the game's static prefs and lists directly. Assertions read objects found by
 * hierarchy path, those prefs, and the analytics and debug logs. Each fact passes a static body to
 * Sandbox.Run, and most bodies begin with Program.Boot, either directly or through Play. Open
 * takes a 0-based level id, while clone names such as "Level 1(Clone)" are 1-based, so Open(3)
 * pairs with Collect(4).
 */
using System.IO;
using System.Linq;
using Firebase.Analytics;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Game scene's jobs, driven through the host as a player would, and the rules they rest on.</summary>
public class GameTests
{
    /// <summary>
    /// L1 prefixes the first level's clone under World, and Done is the completion panel the finish
    /// tests check.
    /// </summary>
    const string L1 = "World/Level 1(Clone)/", Done = "Canvas/Finish/GameComplete";

    static GameObject Find(string path) { return Program.Find(path); }
    /// <summary>
    /// Text needs both the object and its Text component, while Shown treats a null result from
    /// Find as hidden.
    /// </summary>
    static string Text(string path) { return Find(path).GetComponent<Text>().text; }
    static bool Shown(string path) { GameObject go = Find(path); return go != null && go.activeInHierarchy; }
    static void Run(params string[] lines) { foreach (string line in lines) Program.Run(line); }
    /// <summary>
    /// Takes a snapshot under a lock on the list, so entries logged later can't change what an
    /// assertion sees.
    /// </summary>
    static string[] Logged() { lock (FirebaseAnalytics.logged) return FirebaseAnalytics.logged.ToArray(); }
    /// <summary>
    /// After openLevel, five frames run, and only then do tests look for the level's clone under
    /// World.
    /// </summary>
    static void Open(int id, bool minusLife = true) { SceneSwitch.openLevel(id, minusLife); Engine.RunFrames(5); }
    static void Play(int id) { Program.Boot(); Open(id); }
    /// <summary>
    /// A left-to-right stroke at screen y 1100, from x 300 to 800, is 500 px long; LineMassBody
    /// measures it at 490 to 510.
    /// </summary>
    static void Stroke() { Run("press 300 1100", "drag 450 1100", "drag 600 1100", "drag 800 1100", "release"); }
    /// <summary>
    /// n is the 1-based name number, one more than the id given to Open. Both rocks go to fixed
    /// spots, and three seconds pass before the caller checks for completion.
    /// </summary>
    static void Collect(int n)
    {
        Run("move World/Level " + n + "(Clone)/Rock 1 -2.7 -3.85", "move World/Level " + n + "(Clone)/Rock 2 -2.2 -3.85", "wait 3");
    }
    static UILine[] Lines() { return Find("Canvas/Lines/Lines").GetComponentsInChildren<UILine>().ToArray(); }
    /// <summary>
    /// Passing true includes inactive renderers, so the width can be read before any line exists.
    /// </summary>
    static float LineWidth() { return Find("Canvas/Lines/Lines").GetComponentInChildren<UILineRenderer>(true).widthMultiplier; }
    static string BodySprite(string truck) { return Find(truck + "/Body").GetComponent<SpriteRenderer>().sprite.name; }

    // ---------------- play a level ----------------
    [Fact] public void PlayingALevelSetsItUpAndTheFirstMoveStartsTheClockForALife() => Sandbox.Run(PlayingALevelBody);
    static void PlayingALevelBody()
    {
        Program.Boot();
        ShopTruckList.setTruckPreuse(2);
        ShopLineList.setCurrentLineID(1);
        Open(0);
        Assert.NotNull(Find(L1 + "Ground"));
        Assert.Equal("LEVEL 1", Text("Canvas/Level") + " " + Text("Canvas/Title"));
        Assert.Equal("tanker body", BodySprite(L1 + "Truck/Truck"));
        Assert.Equal(new Vector2(-2.5f, -4.5f), (Vector2)Find(L1 + "Truck/Truck").transform.position);
        Assert.Equal(28, LineWidth());
        Assert.Equal("0/2", Text("Canvas/Line Counter"));
        // Two idle seconds leave the clock at 30s and all five lives, so opening alone starts
        // neither.
        Run("wait 2");
        Assert.Equal("30s", Text("Canvas/Timer/Text"));
        Assert.Equal(5, PlayLifePref.getLife(), 2);
        // Holding the drive button at 920,150 is the first move: it takes one life (5 to 4) and
        // starts the countdown.
        Run("press 920 150", "wait 1.5", "release");
        Assert.Equal("28s", Text("Canvas/Timer/Text"));
        Assert.Equal(4, PlayLifePref.getLife(), 2);

        ShopTruckList.setTruckPreuse(-1);   // now the current truck and a lent line
        ShopTruckList.setCurrentTruckID(1);
        ShopLineList.setLinePreuse(2);
        Open(0);
        Assert.Equal("monster body", BodySprite(L1 + "Truck/Truck"));
        Assert.Equal(16, LineWidth());
    }

    // ---------------- draw lines ----------------
    [Fact] public void DraggingDrawsALineThatBecomesABody() => Sandbox.Run(DrawingBody);
    static void DrawingBody()
    {
        Play(0);
        Run("press 540 1460", "drag 540 1200", "drag 300 1100", "release");
        // While an OverlapLineRegister exists, a full stroke leaves no line and the counter stays
        // 0/2.
        GameObject blocker = new GameObject("Blocker");
        blocker.AddComponent<OverlapLineRegister>();
        Stroke();
        Assert.Empty(Lines());
        Assert.Equal("0/2", Text("Canvas/Line Counter"));
        Object.Destroy(blocker);
        // Destroy takes effect at the end of a frame, so one frame runs before drawing again.
        Engine.RunFrames(1);
        // Halfway through a stroke, time is stopped and the draw hint is hidden. The clock has
        // just started near 0, and a one second wait leaves it unchanged.
        Run("press 300 1100", "drag 450 1100");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Find(L1 + "Draw Hint").activeSelf);
        TimeCounterController clock = Find("Canvas/Timer").GetComponent<TimeCounterController>();
        float started = clock.time;
        Run("wait 1");
        Assert.InRange(started, 0, 0.1f);
        Assert.Equal(started, clock.time);
        Run("drag 600 1100", "drag 800 1100", "release");
        // Releasing restores time and counts the line. Its polygon collider feeds a composite, and
        // its body has no constraints, so it moves and rotates freely.
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("1/2", Text("Canvas/Line Counter"));
        UILine line = Assert.Single(Lines());
        Assert.True(line.GetComponent<PolygonCollider2D>().usedByComposite);
        Assert.NotNull(line.GetComponent<CompositeCollider2D>());
        Assert.Equal(RigidbodyConstraints2D.None, line.GetComponent<Rigidbody2D>().constraints);
        Run("press 300 1300", "drag 600 1300");   // a second line pauses a running clock too
        Assert.Equal(0, Time.timeScale);
        Run("release");
        Assert.Equal("2/2", Text("Canvas/Line Counter"));
    }

    [Fact] public void ALineStopsAtAnObstacle() => Sandbox.Run(LineStopsBody);
    static void LineStopsBody()
    {
        Play(0);
        // A stroke from screen y 800 down to 250 would end at 250 - 960 = -710. Instead its end
        // lies 9 to 20 units above the ground top at -550, so drawing stops at the ground.
        Run("press 100 800", "drag 100 600", "drag 100 400", "drag 100 250", "release");
        UILine line = Assert.Single(Lines());
        float end = line.GetPosition(line.numPositions - 1).y;   // canvas units: screen y - 960
        Assert.InRange(end, -550 + 9, -550 + 20);                // the ground's top is at screen y 410
    }

    // ---------------- drive ----------------
    [Fact] public void MoveButtonsBlendTheMotorsAndBodyForceInAndOut() => Sandbox.Run(DriveBody);
    static void DriveBody()
    {
        Play(0);
        TruckController truck = Find(L1 + "Truck/Truck").GetComponent<TruckController>();
        // After 0.2 s the rear motor lies between -10 and -490 on its way to -500, so speed blends
        // in over time. The hint hides on the first press.
        Run("press 920 150", "wait 0.2");
        Assert.InRange(truck.behindWheel.motor.motorSpeed, -490, -10);
        Assert.False(Find(L1 + "Hint").activeSelf);
        Run("wait 0.5");
        Assert.Equal(-500, truck.frontWheel.motor.motorSpeed);
        Assert.Equal(-500, truck.behindWheel.motor.motorSpeed);
        Assert.Equal(50, truck.mainBodyConstantForce.relativeForce.x);
        Assert.True(Find(L1 + "Truck/Truck/Body").GetComponent<Rigidbody2D>().velocity.x > 0);
        // Releasing for 0.4 s brings motor and force back to 0. The button at 160,150 mirrors the
        // other one: +500 and -50.
        Run("release", "wait 0.4");
        Assert.Equal(0, truck.behindWheel.motor.motorSpeed);
        Assert.Equal(0, truck.mainBodyConstantForce.relativeForce.x);
        Run("press 160 150", "wait 0.7");
        Assert.Equal(500, truck.behindWheel.motor.motorSpeed);
        Assert.Equal(-50, truck.mainBodyConstantForce.relativeForce.x);
        Run("release", "wait 0.4");
        Assert.Equal(0, truck.frontWheel.motor.motorSpeed);

        Open(2);   // the box level: its own drive buttons, the scene's hidden
        Assert.False(Find("Canvas/Move Buttons").activeSelf);
        TruckController boxTruck = Find("World/Level 3(Clone)/Truck").GetComponent<TruckController>();
        // The same screen point drives the box level's truck through that level's own buttons.
        Run("press 160 150", "wait 0.7");
        Assert.Equal(500, boxTruck.behindWheel.motor.motorSpeed);
        Assert.Equal(-50, boxTruck.mainBodyConstantForce.relativeForce.x);
        Run("release", "wait 0.4");
        Assert.Equal(0, boxTruck.behindWheel.motor.motorSpeed);
    }

    // ---------------- finish ----------------
    [Fact] public void CollectedRocksCompleteTheLevelWithStarsCoinsAndANextLevel() => Sandbox.Run(CompleteBody);
    static void CompleteBody()
    {
        Play(0);
        Stroke();
        // The stroke was the first move and took a life; completing gives it back, from 4 to 5.
        Assert.Equal(4, PlayLifePref.getLife(), 2);
        Collect(1);
        Assert.True(Shown(Done));
        Assert.Equal(5, PlayLifePref.getLife(), 2);
        Assert.Equal("Solved", Text(Done + "/Achievements/Solved/Content"));
        // Time shows the seconds used, with at most one decimal, over the 30 s limit, for example
        // 12.3s/30s. Lines shows one used of two.
        Assert.Matches(@"^\d+(\.\d)?s/30s$", Text(Done + "/Achievements/Time/Content"));
        Assert.Equal("1/2", Text(Done + "/Achievements/Lines/Content"));
        Assert.Equal("50", Text(Done + "/Coin Rewards/Coin Solved/Text"));
        Assert.True(Shown(Done + "/Gift"));   // the line gift, now that level 1 is passed
        // The first pass pays 50 coins into a purse that held none, wins all three stars and
        // records one pass.
        Assert.Equal(50, CoinPref.getCoin());
        Assert.Equal(new[] { true, true, true }, GameLevelList.i.levels[0].getStars());
        Assert.Equal(1, GameLevelList.i.levels[0].getPassCount());
        Assert.Contains("event Game Level_Complete=Completed_1", Logged());
        // The star animators report won only after a further second.
        Run("wait 1");
        foreach (string star in new[] { "Solve Star", "Time Star", "Line Star" })
            Assert.True(Find(Done + "/" + star).GetComponent<Animator>().GetBool("won"));
        // Next loads level 2 within 1.5 s, with its clone under World.
        Run("click " + Done + "/Next", "wait 1.5");
        Assert.Equal("2", Text("Canvas/Title"));
        Assert.NotNull(Find("World/Level 2(Clone)"));
    }

    [Fact] public void TheBoxInsideTheGoalCompletesTheBoxLevel() => Sandbox.Run(BoxBody);
    static void BoxBody()
    {
        Play(2);
        // Three seconds without the box in place don't finish the level. Moving the box to
        // 3.5,-5.2 completes level 3 (id 2) and records its pass.
        Run("wait 3");
        Assert.False(Shown(Done));
        Run("move World/Level 3(Clone)/Box 3.5 -5.2", "wait 3");
        Assert.True(Shown(Done));
        Assert.Equal(1, GameLevelList.i.levels[2].getPassCount());
        // The box mode's own panel pauses the game a second after completing and shows its view with the results.
        Assert.True(Shown("World/Level 3(Clone)/Box Complete/View/Data"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, Find("World/Level 3(Clone)/Box Complete/View/Data").GetComponent<BoxGameCompleteData>().lines);
    }

    // ---------------- fail ----------------
    [Fact] public void TheTruckFallingOutFailsTheLevelAndRestartReloadsIt() => Sandbox.Run(FailBody);
    static void FailBody()
    {
        Play(0);
        // Dropping the truck to y -30 shows the fail panel within a second. Restart puts the truck
        // back at its start height of -4.5 and logs Reset_Level.
        Run("move " + L1 + "Truck/Truck 0 -30", "wait 1");
        Assert.True(Shown("Canvas/Finish/GameFail"));
        Assert.Equal("The truck fell out", Text("Canvas/Finish/GameFail/Description"));
        Run("click Canvas/Finish/GameFail/Restart", "wait 0.5");
        Assert.False(Shown("Canvas/Finish/GameFail"));
        Assert.Equal(-4.5f, Find(L1 + "Truck/Truck").transform.position.y);
        Assert.Contains("event Game Reset_Level=Fail_1", Logged());
    }

    // ---------------- pause menu ----------------
    [Fact] public void ThePauseMenuStopsTimeSharesAndLeavesWithTheLifeAlerts() => Sandbox.Run(PauseBody);
    static void PauseBody()
    {
        Play(0);
        // A press and release first start the clock, so the pause can be seen to freeze it: two
        // seconds later its text is unchanged.
        Run("press 920 150", "release", "click Canvas/Pause");
        Assert.Equal("LEVEL 1", Text("Canvas/Pause Menu/Title"));
        Assert.Equal(0, Time.timeScale);
        string clock = Text("Canvas/Timer/Text");
        Run("wait 2");
        Assert.Equal(clock, Text("Canvas/Timer/Text"));
        Run("click Canvas/Pause Menu/Resume");
        Assert.Equal(1, Time.timeScale);
        Run("click Canvas/Pause");

        StringWriter log = new StringWriter();
        Debug.output = log;
        // Share writes share.png under persistentDataPath within 0.1 s and logs that file's URI
        // after [url].
        Run("click Canvas/Pause Menu/Share", "wait 0.1");
        string shot = Path.Combine(Application.persistentDataPath, "share.png");
        Assert.True(File.Exists(shot));
        Assert.Contains("[url] " + new System.Uri(shot).AbsoluteUri, log.ToString());

        // With half a life left, Replay shows the refill alert instead of replaying, and its OK
        // closes the alert.
        PlayLifePref.setLife(0.5);
        Run("click Canvas/Pause Menu/Replay");
        Assert.True(Shown("Canvas/Pause Menu/Refill Life Alert/Content"));
        Run("click Canvas/Pause Menu/Refill Life Alert/Content/OK");
        Assert.False(Shown("Canvas/Pause Menu/Refill Life Alert"));

        // With three lives, Home first shows the play life alert. After OK the LevelMenu scene is
        // active and time runs again.
        PlayLifePref.setLife(3);
        Run("click Canvas/Pause Menu/Home");
        Assert.True(Shown("Canvas/Pause Menu/Play Life Alert"));
        Run("click Canvas/Pause Menu/Play Life Alert/OK", "wait 0.5");
        Assert.Equal("LevelMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    // ---------------- hints ----------------
    [Fact] public void AHintCostsCoinsOrAVideoAndShowsTheLevelsHintImage() => Sandbox.Run(HintBody);
    static void HintBody()
    {
        Play(0);
        Run("click Canvas/Hint");
        // With no coins, choosing coins opens the coin shop and no hint. After adding 300, the
        // same choice costs 250, leaves 50 and shows level 1's hint image.
        Assert.Equal("Use 250 coins?", Text("Canvas/Hint Ask/Price"));
        Run("click Canvas/Hint Ask/Coins");
        Assert.True(Shown("Canvas/Shop Coin(Clone)/Coins"));
        Assert.False(Shown("Canvas/Hint Popup"));
        Run("click Canvas/Shop Coin(Clone)/Close");
        CoinPref.addCoin(300);
        Run("click Canvas/Hint Ask/Coins");
        Assert.Equal(50, CoinPref.getCoin());
        Assert.True(Shown("Canvas/Hint Popup"));
        Assert.Equal("hint 1", Find("Canvas/Hint Popup/Image").GetComponent<Image>().sprite.name);
        // The video route shows the hint again at no coin cost and logs the S_ success event.
        Run("click Canvas/Hint Popup/Close", "click Canvas/Hint", "click Canvas/Hint Ask/Video");
        Assert.True(Shown("Canvas/Hint Popup"));
        Assert.Equal(50, CoinPref.getCoin());
        Assert.Contains("event Game Buy_Coin=S_Hint_Ads_lv1", Logged());
    }

    // ---------------- gifts ----------------
    [Fact] public void GiftsInPlayAreClaimedAndRestyleTheScene() => Sandbox.Run(GiftsInPlayBody);
    static void GiftsInPlayBody()
    {
        Program.Boot();
        GameLevelList.i.levels[0].addPassCount();
        Open(1);
        Run("click Canvas/Gift", "click Canvas/Line Gift(Clone)/Claim");
        Assert.False(Shown("Canvas/Gift"));
        Assert.False(Shown("Canvas/Line Gift(Clone)"));
        Assert.True(ShopLineList.lines[1].isHadBought());
        Assert.Equal(1, ShopLineList.getCurrentLineID());
        Assert.Equal(28, LineWidth());

        ShopLineList.lines[2].buy();   // only trucks are left to give
        // Six random gift credits bring a random truck gift. Its title names the lent truck, 1 for
        // MONSTER and otherwise TANKER, and that truck is lent rather than bought and appears on
        // level 2.
        RandomGiftPref.addRandomGiftCount(6);
        Open(1);
        Run("click Canvas/Gift");
        string title = Text("Canvas/Random Truck Gift(Clone)/Description");
        Run("click Canvas/Random Truck Gift(Clone)/Claim");
        int lent = ShopTruckList.getTruckPreuse();
        Assert.Equal(lent == 1 ? "MONSTER" : "TANKER", title);
        Assert.False(ShopTruckList.trucks[lent].isHadBought());
        Assert.Equal(lent == 1 ? "monster body" : "tanker body", BodySprite("World/Level 2(Clone)/Truck/Truck"));
    }

    [Fact] public void TheThreeStarGiftLendsALineForTheNextLevel() => Sandbox.Run(ThreeStarGiftBody);
    static void ThreeStarGiftBody()
    {
        Program.Boot();
        ShopTruckList.trucks[1].buy();
        ShopTruckList.trucks[2].buy();
        ShopLineList.lines[1].buy();   // only line 2 is left to give
        Open(3);
        Collect(4);
        Run("click " + Done + "/Three Star Gift", "click Canvas/Random Line Gift(Clone)/Claim");
        Assert.Equal(2, ShopLineList.getLinePreuse());
        Assert.False(ShopLineList.lines[2].isHadBought());
        Assert.Equal(16, LineWidth());
        Run("click " + Done + "/Next", "wait 1.5");
        Assert.Equal("5", Text("Canvas/Title"));
        Assert.Equal(16, LineWidth());
    }

    // ---------------- ads ----------------
    [Fact] public void TheBannerLoadsAndAVideoClosedEarlyGivesNoReward() => Sandbox.Run(AdsBody);
    static void AdsBody()
    {
        StringWriter log = new StringWriter();
        Debug.output = log;
        Play(0);
        // Opening a level loads the banner, and hide and show toggle its visibility.
        Assert.Contains("[ads] banner loaded", log.ToString());
        Assert.True(BannerAds.bannerView.visible);
        BannerAds.hide();
        Assert.False(BannerAds.bannerView.visible);
        BannerAds.show();
        Assert.True(BannerAds.bannerView.visible);

        // A video closed early gives no hint and logs the F_ event. Video is then chosen again
        // from the same panel, without reopening it, and succeeds.
        GoogleMobileAds.Api.AdService.closeEarly = true;
        Run("click Canvas/Hint", "click Canvas/Hint Ask/Video");
        Assert.False(Shown("Canvas/Hint Popup"));
        Assert.Contains("event Game Buy_Coin=F_Hint_Ads_lv1", Logged());
        GoogleMobileAds.Api.AdService.closeEarly = false;
        Run("click Canvas/Hint Ask/Video");
        Assert.True(Shown("Canvas/Hint Popup"));
    }

    // ---------------- analytics ----------------
    [Fact] public void AnalyticsReportLeavingTheGameAndGoingBack() => Sandbox.Run(AnalyticsBody);
    static void AnalyticsBody()
    {
        Play(0);
        Run("wait 9", "pause", "resume");   // the first 10 s do not count
        Assert.DoesNotContain(Logged(), line => line.Contains("Leaving_Game"));
        // One more second passes the 10 s mark, so the next pause logs Leaving_Game for level 1.
        // After completing, pausing logs the completed variant, and Menu logs Back_To_Menu.
        Run("wait 1", "pause", "resume");
        Assert.Contains("event Game Leaving_Game=Game_lv1", Logged());
        Collect(1);
        Run("pause", "resume");
        Assert.Contains("event Game Leaving_Game=Game_completed_lv1", Logged());
        Run("click " + Done + "/Menu", "wait 1.5");
        Assert.Contains("event Game Back_To_Menu=Level_1", Logged());
    }

    // ---------------- utilities the scenes use ----------------
    [Fact] public void SceneUtilitiesShapeTheBannerAreaGroundAndTruck() => Sandbox.Run(SceneUtilitiesBody);
    static void SceneUtilitiesBody()
    {
        Program.Boot();
        // The banner area's top edge sits 90 × 420 / 160 = 236.25 px down.
        RectTransform banner = Find("Canvas/Banner Area").GetComponent<RectTransform>();
        Assert.Equal(-236.25f, banner.offsetMax.y, 2);   // 90 dp at 420 dpi
        // After 0.1 s the frame matches the banner area in size and position.
        Run("wait 0.1");
        RectTransform frame = Find("Canvas/Frame").GetComponent<RectTransform>();
        Assert.Equal(banner.rect.size, frame.rect.size);
        Assert.Equal(banner.position, frame.position);
        // Exactly one Text under the canvas is a Title reading Main Menu, and Canvas/Title carries
        // no TransformUpdater.
        Assert.Single(Find("Canvas").GetComponentsInChildren<Text>(), t => t.name == "Title" && t.text == "Main Menu");
        Assert.Null(Find("Canvas/Title").GetComponent<TransformUpdater>());
        // Level 3's box has its centre of mass lowered to y -0.1.
        Open(2);
        Assert.Equal(-0.1f, Find("World/Level 3(Clone)/Box").GetComponent<Rigidbody2D>().centerOfMass.y, 4);
        Open(4);
        string level = "World/Level 5(Clone)/";
        Mesh ground = Find(level + "Ground").GetComponent<MeshFilter>().mesh;
        // Five ground vertices with nine triangle indices make three triangles.
        Assert.Equal(5, ground.vertices.Length);
        Assert.Equal(9, ground.triangles.Length);
        // The body's centre of mass sits at (0, -0.2), and the wheel's body and collider both use
        // the Grip material.
        Rigidbody2D body = Find(level + "Truck/Truck/Body").GetComponent<Rigidbody2D>();
        Assert.Equal(new Vector2(0, -0.2f), body.centerOfMass);
        Rigidbody2D wheel = Find(level + "Truck/Truck/Front Wheel").GetComponent<Rigidbody2D>();
        Assert.Equal("Grip", wheel.sharedMaterial.name);
        Assert.Equal("Grip", wheel.GetComponent<CircleCollider2D>().sharedMaterial.name);
        Run("press 920 150", "wait 1", "release");
        Assert.True(body.velocity.x > 0);
        Assert.Equal(body.velocity.x, wheel.velocity.x, 4);   // the body force gives every part the same acceleration
    }

    // ---------------- rules ----------------
    [Fact] public void StarsStayAtTheirBestAndCoinsFallWithEachPass() => Sandbox.Run(StarsAndCoinsBody);
    static void StarsAndCoinsBody()
    {
        Play(0);
        // Coins paid for each pass fall 50, 20, 5, 2, 1. Each is measured against the purse just
        // before that Collect, so earlier rewards don't matter.
        int[] coins = { 50, 20, 5, 2, 1 };
        for (int pass = 0; pass < coins.Length; pass++)
        {
            if (pass == 1) Run("press 920 150", "release", "wait 32");   // too slow for the time star
            int before = CoinPref.getCoin();
            Collect(1);
            Run("wait 1");
            Assert.Equal(coins[pass], CoinPref.getCoin() - before);
            Assert.Equal(coins[pass].ToString(), Text(Done + "/Coin Rewards/Coin Solved/Text"));
            // Only the slow pass loses the time star's won flag, yet getStars stays all true,
            // keeping the best result.
            Assert.Equal(pass != 1, Find(Done + "/Time Star").GetComponent<Animator>().GetBool("won"));
            Assert.Equal(new[] { true, true, true }, GameLevelList.i.levels[0].getStars());
            Run("click " + Done + "/Replay", "wait 1.5");
        }
        Assert.Equal(5, GameLevelList.i.levels[0].getPassCount());
    }

    [Fact] public void ALentTruckAndLineStayOnReplayAndAreDroppedOnLeaving() => Sandbox.Run(PreuseBody);
    static void PreuseBody()
    {
        Program.Boot();
        ShopTruckList.setTruckPreuse(1);
        ShopLineList.setLinePreuse(2);
        Open(0);
        Collect(1);
        Run("click " + Done + "/Replay", "wait 1.5");
        Assert.Equal("monster body", BodySprite(L1 + "Truck/Truck"));
        Assert.Equal(16, LineWidth());
        Run("click Canvas/Pause", "click Canvas/Pause Menu/Home", "wait 0.5");
        Assert.Equal("LevelMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(-1, ShopTruckList.getTruckPreuse());
        Assert.Equal(-1, ShopLineList.getLinePreuse());
    }

    [Fact] public void ShortLinesAreDroppedAndMassFollowsLength() => Sandbox.Run(LineMassBody);
    static void LineMassBody()
    {
        Play(0);
        Run("press 300 1100", "drag 340 1100", "release");   // 40 px, under the 50 minimum
        Assert.Empty(Lines());
        Assert.Equal("0/2", Text("Canvas/Line Counter"));
        Stroke();
        UILine line = Assert.Single(Lines());
        Rigidbody2D body = line.GetComponent<Rigidbody2D>();
        // For the 500 px stroke this is about 2 × 500 / 100 = 10.
        Assert.Equal(2 * line.getLineLegth() / 100, body.mass, 3);   // the template: length 100, mass 2
        Assert.InRange(line.getLineLegth(), 490, 510);
        // A length of 10 would give 2 × 10 / 100 = 0.2, which is raised to 0.5.
        line.GetComponentInParent<LinePhysics2D>().completeLine(line, 10);
        Assert.Equal(0.5f, body.mass);                                // the minimum mass

        Open(1);   // level 2 doubles line mass
        Stroke();
        line = Assert.Single(Lines());
        // A 500 px stroke here gives about 4 × 500 / 100 = 20.
        Assert.Equal(4 * line.getLineLegth() / 100, line.GetComponent<Rigidbody2D>().mass, 3);
    }

    [Fact] public void TheFinishCounterCancelsAndTheFirstOutcomeWins() => Sandbox.Run(CounterBody);
    static void CounterBody()
    {
        Play(0);
        Rigidbody2D rolling = Find(L1 + "Rock 1").GetComponent<Rigidbody2D>();
        rolling.velocity = new Vector2(1, 0);   // still rolling, as physics would leave it
        // Both rocks in place for 1.5 s don't start the finish counter while rock 1 still has
        // velocity (1, 0).
        Run("move " + L1 + "Rock 1 -2.7 -3.85", "move " + L1 + "Rock 2 -2.2 -3.85", "wait 1.5");
        Assert.False(Shown("Canvas/Finish/Counter"));
        rolling.velocity = Vector2.zero;
        // Once the rock stops, the counter must show within 50 single frames.
        for (int i = 0; i < 50 && !Shown("Canvas/Finish/Counter"); i++) Engine.RunFrames(1);
        Assert.True(Shown("Canvas/Finish/Counter"));
        // Moving rock 2 away hides the counter with no completion. Putting both rocks back
        // completes the level, and a later fall of the truck no longer fails it.
        Run("move " + L1 + "Rock 2 2.5 -5.2", "wait 3");
        Assert.False(Shown("Canvas/Finish/Counter"));
        Assert.False(Shown(Done));
        Collect(1);
        Assert.True(Shown(Done));
        Run("move " + L1 + "Truck/Truck 0 -30", "wait 1");
        Assert.False(Shown("Canvas/Finish/GameFail"));
    }

    [Fact] public void OnlyAWhollyFallenTruckFailsAndFallenLinesAreRemoved() => Sandbox.Run(FalloutBody);
    static void FalloutBody()
    {
        Play(0);
        Stroke();
        UILine line = Assert.Single(Lines());
        // Moving only the body and the drawn line far down deactivates the line but doesn't fail
        // the level; only moving the whole truck fails it.
        Run("move " + L1 + "Truck/Truck/Body 0 -30", "move Canvas/Lines/Lines/Drawer(Clone)/Line(Clone) 0 -60", "wait 1");
        Assert.False(line.gameObject.activeSelf);
        Assert.False(Shown("Canvas/Finish/GameFail"));
        Run("move " + L1 + "Truck/Truck 0 -30", "wait 1");
        Assert.True(Shown("Canvas/Finish/GameFail"));
    }

    [Fact] public void InterstitialsFollowLevelSixAtMostEvery120sUnlessAdsAreRemoved() => Sandbox.Run(InterstitialBody);
    static void InterstitialBody()
    {
        StringWriter log = new StringWriter();
        Debug.output = log;
        // complete opens a level by id, collects its rocks by the 1-based number and waits. It
        // returns how many exact "[ads] interstitial opening" lines the log holds, and since the
        // log is never cleared, each result is a running total.
        System.Func<int, int> complete = id =>
        {
            Open(id);
            Collect(id + 1);
            Run("wait 3");
            return log.ToString().Split('\n').Count(line => line == "[ads] interstitial opening");
        };
        Program.Boot();
        Assert.Equal(0, complete(6));   // the first 120 s
        Run("wait 120");
        Assert.Equal(0, complete(5));   // level 6
        // Level 7 after 120 s opens one ad. A second level 7 within 120 s adds none, and after
        // another 120 s with ads removed the total stays 1.
        Assert.Equal(1, complete(6));   // level 7
        Assert.Equal(1, complete(6));   // again within 120 s
        Run("wait 120");
        RemoveAdsPref.setAdsRemoved();
        Assert.Equal(1, complete(6));
    }

    [Fact] public void ARewardedVideoThatFailsToLoadGivesNothingAndLoadsNextTime() => Sandbox.Run(VideoFailsBody);
    static void VideoFailsBody()
    {
        // While loads fail, the video gives no hint and logs the F_ event; once loads recover, the
        // next try shows the hint.
        GoogleMobileAds.Api.AdService.loadsFail = true;
        Play(0);
        Run("click Canvas/Hint", "click Canvas/Hint Ask/Video");
        Assert.False(Shown("Canvas/Hint Popup"));
        Assert.Contains("event Game Buy_Coin=F_Hint_Ads_lv1", Logged());
        GoogleMobileAds.Api.AdService.loadsFail = false;
        Run("click Canvas/Hint Ask/Video");
        Assert.True(Shown("Canvas/Hint Popup"));
    }

    [Fact] public void GiftsNeedAPassedEarlyLevelAndAnUnownedLineOrMoreThanFiveCompletions() => Sandbox.Run(GiftRulesBody);
    static void GiftRulesBody()
    {
        Program.Boot();
        // Each check reopens level 1 and reads whether the gift button shows.
        System.Func<bool> giftShown = () => { Open(0); return Shown("Canvas/Gift"); };
        Assert.False(giftShown());
        GameLevelList.i.levels[4].addPassCount();
        Assert.False(giftShown());
        GameLevelList.i.levels[3].addPassCount();
        Assert.True(giftShown());
        ShopLineList.lines[1].buy();
        Assert.False(giftShown());
        RandomGiftPref.addRandomGiftCount(5);
        Assert.False(giftShown());
        RandomGiftPref.addRandomGiftCount(1);
        Assert.True(giftShown());
        Assert.Equal(0, RandomGiftPref.getRandomGiftCount());
    }
}
