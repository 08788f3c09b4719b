// The start menu and the level menu as their scene files would hold them, and the menus' resources.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Assets
    {
        /// <summary>
        /// Set only by RegisterMenus and read by StartMenu, which hands it to the title
        /// placeholder's TransformUpdater, so registration has to run before the start menu is
        /// built or the placeholder gets null.
        /// </summary>
        internal static Transform titlePrefab;

        /// <summary>
        /// Builds the menus' shared objects and registers three of them by name ("Button Sound
        /// Controller", "Lurch", "Shop Coin"); the title alone is kept in a field instead of the
        /// registry.
        /// </summary>
        static void RegisterMenus()
        {
            // The field holds the label's transform, not the "Title Holder" prefab it is parented
            // to, so whatever copies it gets the 800 by 150 label.
            titlePrefab = Build.Label("Title", Build.Prefab("Title Holder").transform, "Main Menu", 0, 0, 800, 150).transform;
            GameObject sound = Build.Prefab("Button Sound Controller");
            ButtonSoundController player = sound.Add<ButtonSoundController>();
            player.audioSource = sound.Add<AudioSource>();
            // 4410 samples at 44100 Hz in one channel make a 0.1 s clip; no sample data is written
            // into it here.
            player.sound = AudioClip.Create("click", 4410, 1, 44100, false);
            Resources.Register("Button Sound Controller", sound);

            // A clip with no curves, registered under "Lurch"; only its name and a 0.3 s length
            // are set.
            Resources.Register("Lurch", new AnimationClip { name = "Lurch", length = 0.3f });

            GameObject shop = Build.Prefab("Shop Coin");
            RectTransform rt = shop.Add<RectTransform>();
            // Anchors spanning 0 to 1 with a zero size delta stretch the shop over its whole
            // parent.
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
            // An 80% opaque black backdrop behind the tabs.
            shop.Add<Image>().color = new Color(0, 0, 0, 0.8f);
            ShopCoinController controller = shop.Add<ShopCoinController>();
            // Tab order is an index contract: 0 is the coin packs and 1 the level packs, the index
            // the coin view's "Shop" button passes.
            controller.tabs = new Transform[] { tab(rt, "Coins", "Coin packs"), tab(rt, "Packs", "Level packs") };
            // Sits at y -800, below the tabs' titles at y 700, and calls the shop controller's
            // "close".
            Build.Btn("Close", rt, "Close", 0, -800, controller, "close");
            Resources.Register("Shop Coin", shop);
        }

        /// <summary>
        /// Makes a child that fills the shop, titles it near the top at y 700, and returns it for
        /// the tabs array.
        /// </summary>
        static Transform tab(RectTransform shop, string name, string title)
        {
            RectTransform t = Build.Fill(name, shop);
            Build.Label("Title", t, title, 0, 700, 800, 120);
            return t;
        }
    }

    public static partial class Scenes
    {
        /// <summary>
        /// Order matters here: the coin view is built before the refill popup that refreshes it,
        /// and the popup before the "Refill" button that targets it.
        /// </summary>
        public static void StartMenu()
        {
            Build.Camera();
            // Each type gets its own GameObject named after the type, so the object holding the
            // EventSystem is named "EventSystem"; AddComponent(Type) is used because the type is
            // only known while looping.
            foreach (System.Type type in new[] { typeof(ApplicationExitTracker), typeof(GoogleAdsInitialize), typeof(FirebaseInitialize),
                typeof(FBInitialize), typeof(IAP), typeof(StartMenuController), typeof(EventSystem) })
                Build.Obj(type.Name).AddComponent(type);
            GameObject music = Build.Obj("Background Music");
            AudioSource source = music.Add<AudioSource>();
            // 44100 × 60 = 2,646,000 samples per channel at 44100 Hz is 60 s of stereo.
            source.clip = AudioClip.Create("music", 44100 * 60, 2, 44100, false);
            // The chained assignment sets both flags; Play is also called directly.
            source.loop = source.playOnAwake = true;
            source.Play();
            // The music controller works on the same AudioSource that was just started.
            music.Add<BackgroundMusicController>().audioSource = source;

            // Built into this canvas: the ads frame, then the title, then a top row with coins on
            // the left at x -300 and lives on the right at x 300, and under it at y 760 free coins
            // on the left and "Refill" on the right.
            RectTransform canvas = Build.Canvas("Canvas");
            RectTransform banner = Build.Fill("Banner Area", canvas);
            // The component that resizes the banner area goes on the area itself; the frame below
            // only copies its rect.
            banner.gameObject.Add<RectTransformResizeByAds>();
            // A frame that keeps the banner area's size and place.
            RectTransformCloneSize frame = Build.Ui("Frame", canvas, 0, 0, 0, 0).gameObject.Add<RectTransformCloneSize>();
            frame.follow = banner;
            frame.smaller = true;
            // The title comes from a prefab, put in its placeholder's place.
            RectTransform title = Build.Ui("Title", canvas, 0, 600, 800, 150);
            title.gameObject.Add<TransformUpdater>().prefab = Assets.titlePrefab;
            CoinViewController coins = CoinView(canvas, -300, 880);
            FreeCoin(canvas, -300, 760);
            // Takes the coin view so that buying lives with coins also updates the balance shown.
            RefillLifeAlertController refill = RefillPopup(canvas, coins);
            Lives(canvas, "Lives", 300, 880);
            // Targets the popup's own "show", not the refill controller.
            Build.Btn("Refill", canvas, "Refill", 300, 760, refill.popup, "show");

            // Built with no listener; the object carries a SceneOpen set to "LevelMenu", the name
            // of the other scene built in this class.
            Button play = Build.Btn("Play", canvas, "Play", 0, 0, null, null);
            play.gameObject.Add<SceneOpen>().sceneName = "LevelMenu";
            play.gameObject.Add<ButtonLurchController>();

            Settings(canvas);
            Credits(canvas);
            RateMe(canvas);
        }

        /// <summary>
        /// Builds a top bar, a coin view, the level map with its three popups, and the truck gift;
        /// the popups are assigned into the map after Map returns.
        /// </summary>
        public static void LevelMenu()
        {
            Build.Camera();
            Build.Obj("EventSystem").Add<EventSystem>();
            RectTransform canvas = Build.Canvas("Canvas");

            // The bar spans the full 1080 width at y 880, and its title, lives and back button are
            // placed relative to it.
            GameMenuController menu = Build.Ui("Menu", canvas, 0, 880, 1080, 160).gameObject.Add<GameMenuController>();
            menu.Title = Build.Label("Title", menu.transform, "Levels", 0, 0, 400, 120).transform;
            // Named "PlayLife" here and "Lives" in the start menu; the returned transform is what
            // the menu keeps.
            menu.PlayLife = Lives(menu.transform, "PlayLife", 300, 0);
            Build.Btn("Back", menu.transform, "Back", -400, 0, menu, "toStartMenu");
            // Placed under the bar at y 760 and shared by the board's buy button and the refill
            // popup, so coin purchases in either one refresh this single view.
            CoinViewController coins = CoinView(canvas, -300, 760);

            GameMap_LevelPanelController map = Map(canvas, coins);
            map.levelDescriptionPopup = DescriptionPopup(canvas);
            map.levelPreOpenPopup = PreopenPopup(canvas);
            // A separate refill popup from the start menu's, wired to this scene's coin view.
            map.reffillLifeAlertPopup = RefillPopup(canvas, coins);

            // The gift popup: claim goes to the gift controller, close and the opener at (300,
            // 760) go to the popup.
            Popup gift = Build.Popup("Truck Gift", canvas);
            TruckGiftController truckGift = gift.gameObject.Add<TruckGiftController>();
            truckGift.popup = gift;
            Build.Label("Text", gift.transform, "A new truck for you!", 0, 200, 800, 120);
            Build.Btn("Claim", gift.transform, "Claim", 0, 0, truckGift, "claim");
            Build.Btn("Close", gift.transform, "Close", 0, -150, gift, "hide");
            Build.Btn("Gift", canvas, "Gift", 300, 760, gift, "show");
        }

        // The coin balance with its shop buttons: "+" opens the shop's first tab, "Shop" the second.
        static CoinViewController CoinView(Transform parent, float x, float y)
        {
            // The view is 300 by 100; the value label sits at x -60 and the "+" at x 110, while
            // "Shop" at x 320 lies outside the view's own rect.
            CoinViewController view = Build.Ui("Coins", parent, x, y, 300, 100).gameObject.Add<CoinViewController>();
            view.clampSize = true;
            view.text = Build.Label("Value", view.transform, "0", -60, 0, 200, 100);
            // The button is resized to 80 by 80 after Btn places it.
            Build.Btn("+", view.transform, "+", 110, 0, view, "showShopCoin").GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
            Button shop = Build.Btn("Shop", view.transform, "Shop", 320, 0, null, null);
            // The argument 1 is the tab index of "Level packs" in the shop's tabs array; the
            // listener's target is a controller added to the same button.
            shop.onClick.AddPersistentListener(shop.gameObject.Add<ShopCoinButtonController>(), "showShopCoin", 1);
            return view;
        }

        /// <summary>
        /// The video button and the countdown share one rect at (0, 0); the controller receives the
        /// countdown component as its "countdownPrefab" even though it lives in the scene.
        /// </summary>
        static void FreeCoin(Transform parent, float x, float y)
        {
            FreeCoinButtonController free = Build.Ui("Free Coin", parent, x, y, 300, 100).gameObject.Add<FreeCoinButtonController>();
            free.videoButton = Build.Btn("Video", free.transform, "+300 Video", 0, 0, free, "ButtonClicked").transform;
            Text time = Build.Label("Countdown", free.transform, "", 0, 0, 240, 100);
            free.countdownPrefab = time.gameObject.Add<CountdownController>();
            free.countdownPrefab.text = time;
            free.countdownPrefab.useTimeScale = false;
            // Inactive at build, so only the video button shows at first.
            time.gameObject.SetActive(false);
        }

        // A heart filled by lives and the time to the next life.
        static Transform Lives(Transform parent, string name, float x, float y)
        {
            // Heart on the left at x -90 and time label on the right at x 60, inside a 300 by 100
            // view.
            PlayLifeViewController view = Build.Ui(name, parent, x, y, 300, 100).gameObject.Add<PlayLifeViewController>();
            Image heart = Build.Img("Heart", view.transform, -90, 0, 100, 100);
            view.heartView = heart.gameObject.Add<PlayLifeViewHeartController>();
            view.heartView.heartTopImage = heart;
            view.heartView.heartTopImageSpace = new Vector3(0.05f, 0.02f, 0.05f);
            Text time = Build.Label("Time", view.transform, "", 60, 0, 180, 100);
            view.countdown = time.gameObject.Add<PlayLifeViewCountdownController>();
            view.countdown.timeCount = time;
            view.countdown.timeCountString = "{0}";
            view.countdown.maximumLifeString = "FULL";
            view.countdown.noLifeString = "EMPTY";
            // Returned as a transform so LevelMenu can store it as the menu's PlayLife.
            return view.transform;
        }

        // Buttons that spend coins also refresh the coin view, as the scene wires them.
        static RefillLifeAlertController RefillPopup(Transform parent, CoinViewController coins)
        {
            Popup popup = Build.Popup("Refill Life", parent);
            RefillLifeAlertController refill = popup.gameObject.Add<RefillLifeAlertController>();
            refill.popup = popup;
            refill.content = Build.Fill("Content", popup.transform);
            Build.Label("Text", refill.content, "Refill your lives", 0, 300, 800, 120);
            // The button gets two listeners, the controller's "buyCoin" and then the coin view's
            // "UpdateUI" with (0, 0.6); UnityEvent calls persistent listeners in the order they
            // were added, so the purchase runs before the refresh.
            Build.Btn("Buy 5000", refill.content, "5000 coins", 0, 100, refill, "buyCoin").onClick.AddPersistentListener(coins, "UpdateUI", 0f, 0.6f);
            Build.Btn("Buy", refill.content, "Buy", 0, -50, refill, "buyPurchase");
            Build.Btn("OK", refill.content, "OK", 0, -200, refill, "OKButton");
            refill.content_full = Build.Fill("Content Full", popup.transform);
            Build.Label("Text", refill.content_full, "Your lives are full", 0, 300, 800, 120);
            Build.Btn("OK", refill.content_full, "OK", 0, -200, refill, "OKButton");
            refill.content_full.gameObject.SetActive(false);
            return refill;
        }

        /// <summary>
        /// Fills a bottom row at y -600 (sound -390, music -130, no ads 130; credits adds 390) and
        /// puts "Clear Data" under it at (-390, -750).
        /// </summary>
        static void Settings(Transform canvas)
        {
            SoundButtonController sound = Build.Ui("Sound", canvas, -390, -600, 240, 100).gameObject.Add<SoundButtonController>();
            // The controller's own buttonOn and buttonOff events are passed in so Toggle can wire
            // them to the buttons it makes.
            Toggle(sound, sound.buttonOn, sound.buttonOff, "setSoundOn");
            MusicButtonController music = Build.Ui("Music", canvas, -130, -600, 240, 100).gameObject.Add<MusicButtonController>();
            Toggle(music, music.buttonOn, music.buttonOff, "setMusicOn");
            Button removeAds = Build.Btn("RemoveAds", canvas, "No Ads", 130, -600, null, null);
            // Built without a target, then wired to a controller added to the button itself.
            removeAds.onClick.AddPersistentListener(removeAds.gameObject.Add<RemoveAdsButtonController>(), "ButtonClicked");
            // A marker image in the top right at (400, 600), not part of the settings row.
            Build.Img("Ads Mark", canvas, 400, 600, 80, 80).gameObject.Add<PurchaseAdsMarkController>();
            Button clear = Build.Btn("Clear Data", canvas, "Clear Data", -390, -750, null, null);
            clear.onClick.AddPersistentListener(clear.gameObject.Add<ClearPlayerPref>(), "clearAllPlayerPref");
        }

        // "On" shows while the setting is on and turns it off; "Off" the reverse.
        static void Toggle(Component toggle, UnityEvent buttonOn, UnityEvent buttonOff, string method)
        {
            // Both buttons sit at (0, 0) of the widget; the last argument is the value given to
            // the setter, false for "On" and true for "Off".
            GameObject on = Build.Btn("On", toggle.transform, toggle.name + " On", 0, 0, toggle, method, false).gameObject;
            GameObject off = Build.Btn("Off", toggle.transform, toggle.name + " Off", 0, 0, toggle, method, true).gameObject;
            // After either event fires exactly one of the two buttons is active: buttonOn shows
            // "On" and hides "Off", buttonOff the reverse.
            buttonOn.AddPersistentListener(on, "SetActive", true);
            buttonOn.AddPersistentListener(off, "SetActive", false);
            buttonOff.AddPersistentListener(on, "SetActive", false);
            buttonOff.AddPersistentListener(off, "SetActive", true);
        }

        static void Credits(Transform canvas)
        {
            // The popup keeps its own close; the opener at (390, -600) finishes the settings row.
            Popup popup = Build.Popup("Credits Popup", canvas);
            CreditController credits = popup.gameObject.Add<CreditController>();
            Build.Label("Text", popup.transform, "Credits", 0, 300, 800, 120);
            Build.Btn("Restore", popup.transform, "Restore", 0, 100, credits, "restorePurchase");
            Build.Btn("Menu", popup.transform, "Menu", 0, -50, credits, "toMenu");
            Build.Btn("Close", popup.transform, "Close", 0, -200, popup, "hide");
            Build.Btn("Credits", canvas, "Credits", 390, -600, popup, "show");
        }

        static void RateMe(Transform canvas)
        {
            // Three answers, each sent to the rate controller, stacked at y 100, -50 and -200.
            Popup popup = Build.Popup("Rate Me", canvas);
            RateMeController rate = popup.gameObject.Add<RateMeController>();
            Build.Label("Text", popup.transform, "Enjoying the game?", 0, 300, 800, 120);
            Build.Btn("Rate", popup.transform, "Rate", 0, 100, rate, "rate");
            Build.Btn("Later", popup.transform, "Later", 0, -50, rate, "later");
            Build.Btn("Never", popup.transform, "Never", 0, -200, rate, "never");
            // Offered once a visit: the popup answers one press, so the button hides itself.
            Button offer = Build.Btn("Rate", canvas, "Rate", -130, -750, popup, "show");
            // Added after "show", so the popup opens before the button hides.
            offer.onClick.AddPersistentListener(offer.gameObject, "SetActive", false);
        }

        // The map: a horizontal scroll of boards cloned from the one template in its content.
        static GameMap_LevelPanelController Map(Transform canvas, CoinViewController coins)
        {
            // The map is 1080 by 1200, centred at y -60 under the coin row.
            RectTransform rt = Build.Ui("Map", canvas, 0, -60, 1080, 1200);
            // A fully transparent Image still takes raycasts, so drags in empty parts of the map
            // reach the ScrollRect.
            rt.gameObject.Add<Image>().color = new Color(0, 0, 0, 0);
            rt.gameObject.Add<CanvasGroup>();
            ScrollRect scroll = rt.gameObject.Add<ScrollRect>();
            scroll.horizontal = true;
            scroll.vertical = false;
            GameMap_LevelPanelController map = rt.gameObject.Add<GameMap_LevelPanelController>();
            map.itemPerBoard = 9;
            map.preOpenLevel = 1;
            rt.gameObject.Add<ScrollRectChildScale>();
            rt.gameObject.Add<ScrollRectChildTitleColor>();

            // Anchors and pivot at the left middle make the content grow rightward from the map's
            // left edge; a zero position starts it at the first board.
            RectTransform content = scroll.content = Build.Ui("Content", rt, 0, 0, 0, 1100);
            content.anchorMin = content.anchorMax = content.pivot = new Vector2(0, 0.5f);
            content.anchoredPosition = Vector2.zero;
            HorizontalLayoutGroup layout = content.gameObject.Add<HorizontalLayoutGroup>();
            // Boards are 60 apart with 120 of padding before the first and after the last.
            layout.spacing = 60;
            layout.padding = new RectOffset(120, 120, 0, 0);
            Board(content, coins);

            // A full-size layer over the map for the arrows; the arrows get no listeners here and
            // the controller gets the scroll rect.
            ScrollRectButtonController buttons = Build.Fill("Scroll Buttons", rt).gameObject.Add<ScrollRectButtonController>();
            buttons.scrollRect = scroll;
            // At x ±470 the 100-wide arrows run from 420 to 520 out from the centre, inside the
            // map's half-width of 540.
            Build.Btn("Left", buttons.transform, "<", -470, 0, null, null).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 160);
            Build.Btn("Right", buttons.transform, ">", 470, 0, null, null).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 160);
            // At y -570 the 40-high strip spans -590 to -550, just inside the map's bottom edge at
            // -600.
            Build.Ui("Indicator", rt, 0, -570, 600, 40).gameObject.Add<AnchorPanelController>();
            return map;
        }

        // The board template (starts off-place, so the layout's move of the last board tells the map it can centre).
        static void Board(Transform content, CoinViewController coins)
        {
            // The board is as tall as the content (1100), so the horizontal layout does not
            // stretch it.
            RectTransform board = Build.Ui("Board", content, 0, 0, 900, 1100);
            board.gameObject.Add<Image>();
            GridLayoutGroup grid = board.gameObject.Add<GridLayoutGroup>();
            grid.cellSize = new Vector2(220, 220);
            grid.spacing = new Vector2(60, 60);
            // The 200 top padding keeps the grid clear of the title, which at y 480 and 100 high
            // spans 430 to 530 in a board whose top edge is 550.
            grid.padding = new RectOffset(75, 75, 200, 0);
            // The title ignores the layout, so the grid does not place it as a cell.
            Build.Label("Title", board, "1", 0, 480, 600, 100).gameObject.Add<LayoutElement>().ignoreLayout = true;

            // The tile template: no click sound, since an EventTrigger on it would take the map's drags.
            Image tile = Build.Img("Level", board, 0, 100, 200, 200, Build.Sprite("level open"));
            LevelTileButton level = tile.gameObject.Add<LevelTileButton>();
            level.image = tile;
            level.levelName = Build.Label("Name", tile.transform, "1", 0, 20, 200, 100);
            level.star = Build.Img("Star", tile.transform, 0, -60, 160, 50);
            level.star.raycastTarget = false;
            // The tile's starting sprite doubles as the open sprite, so an open level needs no
            // separate swap.
            level.levelOpen = tile.sprite;
            level.levelClosed = Build.Sprite("level closed");
            level.starNone = Build.Sprite("star none");
            level.star0 = Build.Sprite("star 0");
            level.star1 = Build.Sprite("star 1");
            level.star2 = Build.Sprite("star 2");
            level.star3 = Build.Sprite("star 3");
            // The click calls the tile controller's "touched".
            tile.gameObject.Add<Button>().onClick.AddPersistentListener(level, "touched");

            // Added after the tile, so as a later sibling it draws over the grid; it ignores the
            // layout so the grid does not take it as a cell.
            RectTransform lockPanel = Build.Fill("Lock", board);
            lockPanel.gameObject.Add<LayoutElement>().ignoreLayout = true;
            lockPanel.gameObject.Add<Image>().color = new Color(0, 0, 0, 0.7f);
            LevelPackageLockController locked = lockPanel.gameObject.Add<LevelPackageLockController>();
            locked.content = Build.Ui("Content", lockPanel, 0, 0, 800, 600);
            locked.starText = Build.Label("Stars", locked.content, "", 0, 200, 600, 100);
            locked.description = Build.Label("Description", locked.content, "", 0, 80, 800, 100);
            locked.priceText = Build.Label("Price", locked.content, "", 0, -40, 600, 100);
            locked.purchaseText = Build.Label("Purchase Price", locked.content, "", 0, -160, 600, 100);
            Button buy = Build.Btn("Buy Coin", lockPanel, "Buy", -150, -420, locked, "buyCoin");
            // Same order as the refill popup: "buyCoin" runs first, then the coin view refreshes.
            buy.onClick.AddPersistentListener(coins, "UpdateUI", 0f, 0.6f);
            locked.buyCoinButton = buy.transform;
            // Both buttons are stored as transforms, placed side by side at x ±150 near the bottom
            // of the lock.
            locked.purchaseButton = Build.Btn("Purchase", lockPanel, "Purchase", 150, -420, locked, "purchase").transform;
        }

        static LevelDescriptionPopupController DescriptionPopup(Transform canvas)
        {
            // The three labels start empty; "Play" goes to the controller and "Close" to the
            // popup.
            Popup popup = Build.Popup("Level Description", canvas);
            LevelDescriptionPopupController description = popup.gameObject.Add<LevelDescriptionPopupController>();
            description.popup = popup;
            description.levelName = Build.Label("Level Name", popup.transform, "", 0, 300, 600, 120);
            description.time = Build.Label("Time", popup.transform, "", 0, 180, 600, 100);
            description.line = Build.Label("Line", popup.transform, "", 0, 80, 600, 100);
            Build.Btn("Play", popup.transform, "Play", 0, -100, description, "playButton");
            Build.Btn("Close", popup.transform, "Close", 0, -250, popup, "hide");
            return description;
        }

        // The unlock popup: its hide clip ends in an event that deactivates it.
        static LevelPreopenPopup PreopenPopup(Transform canvas)
        {
            // Not built with Build.Popup: a full-screen 50% black panel with its own Animator, and
            // its close calls the preopen controller's "hide".
            RectTransform rt = Build.Fill("Level Preopen", canvas);
            rt.gameObject.Add<Image>().color = new Color(0, 0, 0, 0.5f);
            rt.gameObject.Add<Animator>();
            LevelPreopenPopup preopen = rt.gameObject.Add<LevelPreopenPopup>();
            preopen.description = Build.Label("Description", rt, "", 0, 300, 800, 120);
            preopen.coinPrice = Build.Label("Coin Price", rt, "", 0, 180, 600, 100);
            Build.Btn("Video", rt, "Video", 0, 0, preopen, "buyButton");
            Build.Btn("Coins", rt, "Coins", 0, -150, preopen, "buyCoinButton");
            Build.Btn("Close", rt, "Close", 0, -300, preopen, "hide");
            // Watches the "Show" bool turning off and, after 0.3 s, calls "totallyHide" on the
            // preopen controller.
            ClipEvents clip = rt.gameObject.Add<ClipEvents>();
            clip.boolOff = "Show";
            clip.delay = 0.3f;
            clip.target = preopen;
            clip.method = "totallyHide";
            // Starts inactive.
            rt.gameObject.SetActive(false);
            return preopen;
        }
    }
}
