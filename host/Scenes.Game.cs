// The Game scene as its scene file would hold it, and the game's resources: levels, hints, trucks and line styles.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Registered by Program.Boot under the scene name "Game".
        /// </summary>
        public static void Game() { GameKit.Scene(); }
    }

    public static partial class Assets
    {
        /// <summary>
        /// Reached through Assets.Register, whose flag makes it run once.
        /// </summary>
        static void RegisterGame() { GameKit.Register(); }
    }

    /// <summary>
    /// Builds the Game scene's resources and the scene itself. The gift popups and the coin prefab
    /// are made in Register and kept in the static fields below, then read by Scene. Register must
    /// therefore run before Scene, or the gift buttons and the coin animation get null.
    /// Program.Boot keeps that order.
    /// </summary>
    static class GameKit
    {
        /// <summary>
        /// levelCount is the number of levels registered. The other three name the single levels
        /// that get the box layout, the polygon ground and the line mass scale.
        /// </summary>
        const int levelCount = 21, boxLevel = 3, polygonLevel = 5, massLevel = 2;
        static LineGiftController lineGift;
        static RandomLineGiftController randomLineGift;
        static RandomTruckGiftController randomTruckGift;
        static CoinCollectItemController coinPrefab;
        /// <summary>
        /// White at zero alpha: images with this colour are invisible, yet they still take touches.
        /// </summary>
        static readonly Color clear = new Color(1, 1, 1, 0);

        // ---------------- resources ----------------
        public static void Register()
        {
            // Keys are 1-based: "Levels/1" to "Levels/21", each with a matching "Hints/n" sprite.
            for (int n = 1; n <= levelCount; n++)
            {
                Resources.Register("Levels/" + n, Level(n));
                Resources.Register("Hints/" + n, Build.Sprite("hint " + n, 800, 600));
            }
            string[] trucks = { "Classic", "Monster", "Tanker" };
            // Truck ids are the array positions 0 to 2. Each name, lower-cased, becomes the skin
            // used for its sprite names.
            for (int id = 0; id < trucks.Length; id++)
            {
                GameObject truck = Build.Prefab(trucks[id]);
                Truck(truck, trucks[id].ToLowerInvariant(), true);
                Resources.Register("Trucks/" + id, truck);
            }
            // Ids 0 to 2. Only Rope gets two line templates.
            Resources.Register("Lines/0", LineStyle("Pencil", 20, 1));
            Resources.Register("Lines/1", LineStyle("Marker", 28, 1));
            Resources.Register("Lines/2", LineStyle("Rope", 16, 2));
            // Must come after nothing here but before Scene, since it fills the static gift and
            // coin fields.
            Gifts();
        }

        static GameObject Level(int n)
        {
            GameObject root = Build.Prefab("Level " + n);
            LevelPrefabController info = root.Add<LevelPrefabController>();
            // Integer division groups the levels in nines. Levels 1 to 9 get 31, levels 10 to 18
            // get 41, and levels 19 to 21 get 51.
            info.solveTime = 31 + 10 * ((n - 1) / 9);
            info.solveLines = 2;
            Transform level = root.transform;

            // The ground's centre is at y -6 and its collider is 1 high, so its top is at y -5.5.
            // Rocks, box and wheels are placed against that.
            GameObject ground = Build.Obj("Ground", level, 0, -6);
            ground.Add<SpriteRenderer>().sprite = Build.Sprite("ground", 1000, 100);
            // In world terms the hill's top rises from y -5.5 at local x 4 to y -5.1 at the right
            // edge, x 5.
            if (n == polygonLevel)
            {
                // A ground with a small hill on the right, drawn from its collider.
                ground.Add<PolygonCollider2D>().points = new[] { new Vector2(-5, -0.5f), new Vector2(5, -0.5f), new Vector2(5, 0.9f), new Vector2(4, 0.5f), new Vector2(-5, 0.5f) };
                ground.Add<PolygonToMesh>();
            }
            else ground.Add<BoxCollider2D>().size = new Vector2(10, 1);

            // The box level replaces both rocks and the plain truck holder with the content built
            // by BoxLevel.
            if (n == boxLevel) BoxLevel(root);
            else
            {
                // The rock's radius is 0.3, so a centre at y -5.2 puts its bottom exactly on the
                // ground's top at -5.5.
                Rock(level, "Rock 1", 1.5f, -5.2f);
                Rock(level, "Rock 2", 2.5f, -5.2f);
                // On these levels the level holds only an empty "Truck" object with a
                // TruckUpdater; no truck body is built into the prefab here.
                Build.Obj("Truck", level, -2.5f, -4.5f).Add<TruckUpdater>();
            }
            // Only level 2 gets a line mass scale, set to 2.
            if (n == massLevel) root.Add<LineMassScaleRegister>().scale = 2;

            GameObject hint = Build.Obj("Hint", level, -2.5f, -3);
            hint.Add<SpriteRenderer>().sprite = Build.Sprite("move hint");
            HintCloseOnTruckMove closeOnMove = hint.Add<HintCloseOnTruckMove>();
            // The listener calls hide on the same component, passing the hint object as its
            // argument.
            closeOnMove.onTruckMoved.AddPersistentListener(closeOnMove, "hide", hint);
            GameObject drawHint = Build.Obj("Draw Hint", level, 0, 1.5f);
            drawHint.Add<SpriteRenderer>().sprite = Build.Sprite("draw hint", 300, 100);
            drawHint.Add<HintCloseOnTouch>();

            GameObject noStart = Build.Obj("No Draw Area", level, 0, 5);
            BoxCollider2D area = noStart.Add<BoxCollider2D>();
            area.size = new Vector2(4, 1);
            // A trigger collider, so the area takes part in overlap checks without pushing any
            // bodies.
            area.isTrigger = true;
            noStart.Add<LineNonStartRegister>();
            return root;
        }

        static void Rock(Transform level, string name, float x, float y)
        {
            GameObject rock = Build.Obj(name, level, x, y);
            rock.Add<SpriteRenderer>().sprite = Build.Sprite("rock", 60, 60);
            rock.Add<Rigidbody2D>();
            rock.Add<CircleCollider2D>().radius = 0.3f;
            rock.Add<RockController>();
        }

        static void BoxLevel(GameObject root)
        {
            Transform level = root.transform;
            // The box level brings its own drive buttons (built below), alongside this component
            // on the level root.
            root.Add<MoveButtonHide>();
            // As with the rocks, a 0.6 box centred at -5.2 rests its bottom on the ground top at
            // -5.5.
            GameObject box = Build.Obj("Box", level, 1.5f, -5.2f);
            box.Add<SpriteRenderer>().sprite = Build.Sprite("box", 60, 60);
            box.Add<Rigidbody2D>();
            box.Add<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
            box.Add<BoxController>();
            Rigidbody2DCenterOfMass boxCenter = box.Add<Rigidbody2DCenterOfMass>();
            boxCenter.rigidbody = box.GetComponent<Rigidbody2D>();
            // The centre of mass is taken from a child placed 0.1 below the box's centre.
            boxCenter.centerOfMass = Build.Obj("Center", box.transform, 0, -0.1f).transform;

            GameObject goal = Build.Obj("Goal", level, 3.5f, -5);
            goal.Add<SpriteRenderer>().sprite = Build.Sprite("goal", 120, 120);
            GameObject trigger = Build.Obj("Trigger", goal.transform);
            BoxCollider2D inside = trigger.Add<BoxCollider2D>();
            // The goal's trigger is 1.2 square around (3.5, -5), spanning x 2.9 to 4.1. The box
            // starts at x 1.5, outside it.
            inside.size = new Vector2(1.2f, 1.2f);
            inside.isTrigger = true;
            goal.Add<BoxCollectorController>().trigger = trigger.transform;

            // The box mode's complete panel, shown when the game completes: after a second it pauses and shows its view.
            GameObject done = Build.Obj("Box Complete", level);
            BoxGameCompleteController complete = done.Add<BoxGameCompleteController>();
            complete.view = Build.Obj("View", done.transform).Add<BoxGameCompleteView>();
            complete.view.data = Build.Obj("Data", complete.view.transform).Add<BoxGameCompleteData>();
            complete.view.data.gameObject.SetActive(false);
            complete.view.gameObject.SetActive(false);
            // Panel, view and data all start inactive. The completion listener below activates
            // only the outer panel.
            done.SetActive(false);
            // On completion, GameObject.SetActive(true) is called on the panel through its name
            // string.
            root.Add<GameCompleteAnimationRegister>().onGameCompleted.AddPersistentListener(done, "SetActive", true);

            // The box level's truck is built in place with the classic skin and no rock collector.
            TruckController truck = Truck(Build.Obj("Truck", level, -2.5f, -4.5f), "classic", false);
            // The level's own drive buttons, in canvas-like units (scale 0.01) over the screen's bottom strip.
            RectTransform pad = Build.Ui("Drive Buttons", level, 0, -8.1f, 1080, 300);
            // At scale 0.01, the 1080 x 300 strip is 10.8 by 3 world units. Centred at y -8.1, it
            // spans y -9.6 to -6.6.
            pad.localScale = new Vector3(0.01f, 0.01f, 1);
            TruckMoveInputController input = pad.gameObject.Add<TruckMoveInputController>();
            input.truck = truck;
            foreach (string side in new[] { "Left", "Right" })
            {
                GameObject button = Build.Img(side, pad, side == "Left" ? -380 : 380, 0, 300, 260).gameObject;
                // PointerDown calls startLeft or startRight, and PointerUp calls stopLeft or
                // stopRight. The names are built from the side string, so they must match the
                // controller's method names exactly.
                Build.Trigger(button, EventTriggerType.PointerDown, input, "start" + side);
                Build.Trigger(button, EventTriggerType.PointerUp, input, "stop" + side);
            }
        }

        /// <summary>Fills root with a truck: body, wheels on hinges, motors and forces, and (for rock levels) the collector.</summary>
        static TruckController Truck(GameObject root, string skin, bool collector)
        {
            Transform t = root.transform;
            GameObject body = Build.Obj("Body", t);
            Rigidbody2D bodyRb = body.Add<Rigidbody2D>();
            // The body weighs 4. The wheels keep the default rigidbody mass.
            bodyRb.mass = 4;
            bodyRb.drag = 0.2f;
            body.Add<BoxCollider2D>().size = new Vector2(2, 0.6f);
            body.Add<SpriteRenderer>().sprite = Build.Sprite(skin + " body", 200, 60);
            SetCenterOfMass center = body.Add<SetCenterOfMass>();
            center.rigidbody = bodyRb;
            // The body's centre of mass comes from a child 0.2 below its middle, below the box's
            // centre line.
            center.centerOfMass = Build.Obj("Center", body.transform, 0, -0.2f).transform;

            Rigidbody2D front = Wheel(t, "Front Wheel", 0.7f, skin), behind = Wheel(t, "Behind Wheel", -0.7f, skin);
            ConstantForceAll2D force = body.Add<ConstantForceAll2D>();
            // One constant-force component on the body drives body and both wheels together.
            force.rigidbodies = new[] { bodyRb, front, behind };

            TruckController truck = root.Add<TruckController>();
            truck.behindWheelMotorForce = 500;
            truck.frontWheelMotorForceRatioByBehindWheel = 1;
            truck.bodyForce = 50;
            truck.bootTime = 0.5f;
            truck.bootCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            truck.brakeTime = 0.3f;
            truck.brakeCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            // Each hinge is a child of the body, placed at its wheel's local position. The body
            // sits at the truck root's origin, so both share one coordinate frame and the hinge
            // lands on the wheel's centre.
            truck.frontWheel = Hinge(body.transform, "Front Hinge", front);
            truck.behindWheel = Hinge(body.transform, "Behind Hinge", behind);
            truck.mainBodyConstantForce = force;
            truck.dragScaleBodies = new[] { bodyRb };
            truck.groundDragScale = 2;
            root.Add<TruckMoveButtonRegister>();
            // Only the registered truck prefabs get the collector. The box level's truck does not.
            if (collector) Collector(body.transform);

            WheelPhysicsMaterialInitialize wheels = root.Add<WheelPhysicsMaterialInitialize>();
            // Two materials: Grip with friction 1 and Slippery with friction 0.1.
            wheels.physicsMaterials = new[] { new PhysicsMaterial2D { name = "Grip", friction = 1 }, new PhysicsMaterial2D { name = "Slippery", friction = 0.1f } };
            // Colliders and rigidbodies are listed in the same order, front then behind, so entry
            // i of each belongs to the same wheel.
            wheels.colliders = new Collider2D[] { front.GetComponent<CircleCollider2D>(), behind.GetComponent<CircleCollider2D>() };
            wheels.rigidbodies = new[] { front, behind };

            ColliderFalloutRegister fallout = root.Add<ColliderFalloutRegister>();
            fallout.normalizedCheckingDistance = 0.5f;
            fallout.spriteRenderers = new[] { body.GetComponent<SpriteRenderer>(), front.GetComponent<SpriteRenderer>(), behind.GetComponent<SpriteRenderer>() };
            fallout.descriptionText = "The truck fell out";
            return truck;
        }

        // Wheels sit just clear of the body's box and just into the ground's top (y -5.5 with the truck at y -4.5).
        static Rigidbody2D Wheel(Transform truck, string name, float x, string skin)
        {
            // With radius 0.3 at y -0.72, a wheel's top is at -0.42, 0.12 under the body's bottom
            // edge at -0.3. Its bottom is at -1.02, which with the truck at -4.5 is -5.52, 0.02
            // into the ground.
            GameObject wheel = Build.Obj(name, truck, x, -0.72f);
            Rigidbody2D rb = wheel.Add<Rigidbody2D>();
            wheel.Add<CircleCollider2D>().radius = 0.3f;
            wheel.Add<SpriteRenderer>().sprite = Build.Sprite(skin + " wheel", 60, 60);
            return rb;
        }

        static HingeJoint2D Hinge(Transform body, string name, Rigidbody2D wheel)
        {
            HingeJoint2D joint = Build.Obj(name, body, wheel.transform.localPosition.x, wheel.transform.localPosition.y).Add<HingeJoint2D>();
            joint.connectedBody = wheel;
            return joint;
        }

        static void Collector(Transform body)
        {
            // 0.3 above the body's centre is the body's top edge, since the body box is 0.6 high.
            GameObject go = Build.Obj("Collector", body, 0, 0.3f);
            RockCollectorController collector = go.Add<RockCollectorController>();
            // The bed's floor, in two widths; TruckUpdater picks one (activeCollider) and Start enables it.
            BoxCollider2D bed = go.Add<BoxCollider2D>(), wide = go.Add<BoxCollider2D>();
            bed.size = new Vector2(1.8f, 0.1f);
            wide.size = new Vector2(2, 0.1f);
            // The offset lifts each 0.1-thick floor so it spans 0 to 0.1 above the collector,
            // lying on top of the body. Both floors start disabled.
            bed.offset = wide.offset = new Vector2(0, 0.05f);
            bed.enabled = wide.enabled = false;
            collector.colliders = new Collider2D[] { bed, wide };
            GameObject trigger = Build.Obj("Trigger", go.transform, 0, 0.35f);
            BoxCollider2D area = trigger.Add<BoxCollider2D>();
            // With its centre 0.35 up and a height of 0.6, the trigger spans 0.05 to 0.65 above
            // the collector, just over the bed's floor.
            area.size = new Vector2(1.6f, 0.6f);
            area.isTrigger = true;
            collector.trigger = trigger.transform;
            go.Add<RockCollectorCounter>();
            go.Add<CollectableRockAllRegister>();
        }

        /// <summary>A line style: a full-screen drawing surface, an inactive template drawer and its inactive line templates.</summary>
        static GameObject LineStyle(string name, float width, int templates)
        {
            GameObject root = Build.Prefab(name);
            RectTransform rt = root.Add<RectTransform>();
            rt.sizeDelta = new Vector2(1080, 1920);
            // The clear image makes the whole 1080 x 1920 surface take touches while drawing
            // nothing.
            root.Add<Image>().color = clear;
            MultipleLineDrawController draw = root.Add<MultipleLineDrawController>();
            draw.useEventTrigger = true;
            draw.prepareTouchs = 1;
            RectTransform drawer = Build.Fill("Drawer", rt);
            LinePhysics2D physics = drawer.gameObject.Add<LinePhysics2D>();
            physics.minimumLineLength = 50;
            physics.minimumLineMass = 0.5f;
            for (int i = 0; i < templates; i++)
            {
                GameObject line = Build.Ui(templates == 1 ? "Line" : "Line " + (i + 1), drawer, 0, 0, 0, 0).gameObject;
                line.Add<UILine>();
                UILineRenderer look = line.Add<UILineRenderer>();
                // Each further template is 8 wider. Pencil is 20, Marker 28, and Rope's two
                // templates are 16 and 24.
                look.widthMultiplier = width + 8 * i;
                look.points = new[] { Vector2.zero, new Vector2(100, 0) };
                // Templates must not take touches, or they would catch the pointer away from the
                // drawing surface.
                look.raycastTarget = false;
                line.Add<Rigidbody2D>().mass = 2;
                line.Add<LineFalloutDestroyer>();
                // Templates stay inactive, and so does the drawer that holds them.
                line.SetActive(false);
            }
            drawer.gameObject.SetActive(false);
            return root;
        }

        static void Gifts()
        {
            // Each gift popup gets a title, its controller, the Popup that PopupPrefab added, and
            // a Claim button wired to claim.
            RectTransform popup = PopupPrefab("Line Gift", "A new line for you!");
            lineGift = popup.gameObject.Add<LineGiftController>();
            lineGift.popup = popup.GetComponent<Popup>();
            Build.Btn("Claim", popup, "Claim", 0, -200, lineGift, "claim");

            popup = PopupPrefab("Random Line Gift", "Try a line for the next level!");
            randomLineGift = popup.gameObject.Add<RandomLineGiftController>();
            randomLineGift.popup = popup.GetComponent<Popup>();
            Build.Btn("Claim", popup, "Claim", 0, -200, randomLineGift, "claim");

            popup = PopupPrefab("Random Truck Gift", "Try a truck for the next level!");
            randomTruckGift = popup.gameObject.Add<RandomTruckGiftController>();
            randomTruckGift.popup = popup.GetComponent<Popup>();
            // The truck gift also gets a description label and an image for the offered truck.
            randomTruckGift.description = Build.Label("Description", popup, "", 0, 100, 800, 100);
            randomTruckGift.image = Build.Img("Image", popup, 0, -50, 300, 150);
            Build.Btn("Claim", popup, "Claim", 0, -200, randomTruckGift, "claim");

            GameObject coin = Build.Prefab("Coin");
            coin.Add<RectTransform>().sizeDelta = new Vector2(60, 60);
            Image image = coin.Add<Image>();
            image.sprite = Build.Sprite("coin", 60, 60);
            image.raycastTarget = false;
            // Kept for the coin-collect animation in Complete, which uses it as its only prefab.
            coinPrefab = coin.Add<CoinCollectItemController>();
        }

        // An active popup prefab (shown as soon as it is instantiated) that blocks drawing while open.
        static RectTransform PopupPrefab(string name, string text)
        {
            GameObject root = Build.Prefab(name);
            RectTransform rt = root.Add<RectTransform>();
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            // With anchors at the corners and a zero size, the popup fills whatever parent it is
            // instantiated under.
            rt.sizeDelta = Vector2.zero;
            root.Add<Image>().color = new Color(0, 0, 0, 0.5f);
            root.Add<Popup>();
            root.Add<OverlapLineRegister>();
            Build.Label("Title", rt, text, 0, 300, 800, 100);
            return rt;
        }

        // ---------------- the scene ----------------
        public static void Scene()
        {
            Build.Camera();
            Build.Obj("EventSystem").Add<EventSystem>();
            // The canvas comes before the world: at equal sorting order the later root takes the pointer, so the
            // box level's own drive buttons sit above the line drawer (and LineUpdater starts before the level's scripts).
            RectTransform canvas = Build.Canvas("Canvas");
            // A fixed "LEVEL" label, with the empty title label just to its right that the title
            // controller fills.
            Build.Label("Level", canvas, "LEVEL", -60, 880, 160, 100);
            Text title = Build.Label("Title", canvas, "", 60, 880, 120, 100);
            title.gameObject.Add<GamePlayTitleController>().text = title;
            // The line layer fills the canvas and is created before the move buttons and the
            // counters, so those sit above it as later siblings.
            Build.Fill("Lines", canvas).gameObject.Add<LineUpdater>();
            MoveButtons(canvas);

            Text lines = Build.Label("Line Counter", canvas, "", 300, 760, 240, 80);
            lines.gameObject.Add<LineCounterController>().text = lines;
            GamePlayController play = Build.Ui("Game Play", canvas).gameObject.Add<GamePlayController>();
            Build.Ui("Game Start Stop", canvas).gameObject.Add<GameStartStopController>();
            RectTransform timer = Build.Ui("Timer", canvas, -300, 760, 240, 80);
            TimeCounterController time = timer.gameObject.Add<TimeCounterController>();
            time.clockTop = Build.Img("Clock Top", timer, -80, 0, 60, 60);
            time.clockTop.raycastTarget = false;
            time.text = Build.Label("Text", timer, "", 30, 0, 160, 80);
            // When the timer starts counting, UpdateMinusLife is called on the game play
            // controller.
            time.onStartCount.AddPersistentListener(play, "UpdateMinusLife");
            CoinViewController coins = CoinView(canvas, 400, 880);

            // These buttons start with no click target. Their listeners are added below, once the
            // objects they call exist.
            Button pause = Build.Btn("Pause", canvas, "II", -400, 880, null, null);
            Button hint = Build.Btn("Hint", canvas, "Hint", 400, 640, null, null);
            Button gift = Build.Btn("Gift", canvas, "Gift", -400, 640, null, null);
            gift.gameObject.Add<Animator>();
            GamePlayGiftButtonController giftButton = gift.gameObject.Add<GamePlayGiftButtonController>();
            giftButton.lineGift = lineGift;
            giftButton.randomLineGift = randomLineGift;
            giftButton.randomTruckGift = randomTruckGift;
            giftButton.popupParent = canvas;
            // Wired by method name string, so the string must match the controller's method
            // exactly.
            gift.onClick.AddPersistentListener(giftButton, "butttonClicked");

            // Finish is built before the hint popups and the pause menu. Being later siblings,
            // those two draw over the finish panels.
            Finish(canvas);
            // Hints returns the asking popup. Hint clicks call show on it, and it leads on to the
            // hint image popup.
            hint.onClick.AddPersistentListener(Hints(canvas), "show");
            // Pause activates the pause menu's root. The menu's own Resume button deactivates it
            // again.
            pause.onClick.AddPersistentListener(PauseMenu(canvas, coins), "SetActive", true);

            GameObject world = Build.Obj("World");
            // The World root comes after the Canvas and holds the object that the level
            // initializer is attached to.
            Build.Obj("Level", world.transform).Add<LevelPrefabInitializer>();
        }

        // A full-width strip over the bottom 300 px of the screen; Left at pixel (160, 150), Right at (920, 150).
        static void MoveButtons(Transform canvas)
        {
            // The canvas centre is pixel (540, 960). The strip at y -810 with height 300 covers y
            // 0 to 300, and Left at x -380 maps to pixel x 160.
            RectTransform strip = Build.Ui("Move Buttons", canvas, 0, -810, 1080, 300);
            strip.gameObject.Add<Image>().color = clear;
            MoveButtonController move = strip.gameObject.Add<MoveButtonController>();
            move.useEventTrigger = true;
            // releaseWhileOut is set together with useEventTrigger. Both are settings of
            // MoveButtonController.
            move.releaseWhileOut = true;
            move.normalSprite = Build.Sprite("move button");
            move.hoverSprite = Build.Sprite("move button hover");
            Image left = Build.Img("Left", strip, -380, 0, 300, 260, move.normalSprite), right = Build.Img("Right", strip, 380, 0, 300, 260, move.normalSprite);
            move.leftButton = left.rectTransform;
            move.rightButton = right.rectTransform;
            // Start events swap the pressed image to the hover sprite, and stop events put the
            // normal sprite back. Each is passed the image to change.
            move.onLeftStart.AddPersistentListener(move, "setHover", left);
            move.onLeftStop.AddPersistentListener(move, "setNormal", left);
            move.onRightStart.AddPersistentListener(move, "setHover", right);
            move.onRightStop.AddPersistentListener(move, "setNormal", right);
        }

        static CoinViewController CoinView(Transform parent, float x, float y)
        {
            Button button = Build.Btn("Coins", parent, "0", x, y, null, null);
            CoinViewController view = button.gameObject.Add<CoinViewController>();
            // The search includes inactive children, so the label is found even when it is not
            // active.
            view.text = button.GetComponentInChildren<Text>(true);
            button.onClick.AddPersistentListener(view, "showShopCoin");
            return view;
        }

        static RectTransform Panel(string name, Transform parent)
        {
            RectTransform panel = Build.Fill(name, parent);
            // Panels are a 0.6-alpha black fill over their whole parent.
            panel.gameObject.Add<Image>().color = new Color(0, 0, 0, 0.6f);
            return panel;
        }

        static void Finish(Transform canvas)
        {
            RectTransform finish = Build.Fill("Finish", canvas);
            GameFinishController controller = finish.gameObject.Add<GameFinishController>();
            RectTransform counter = Build.Ui("Counter", finish, 0, 300, 200, 200);
            GameCounterController count = counter.gameObject.Add<GameCounterController>();
            counter.gameObject.Add<Animator>();
            Build.Label("Text", counter, "1", 0, 0, 200, 200);
            // The counter clip: "reset" plays it and ends with CountComplete after a second; "stop" hides it.
            ClipEvents clip = counter.gameObject.Add<ClipEvents>();
            clip.trigger = "reset";
            clip.cancelTrigger = "stop";
            clip.delay = 1;
            clip.target = count;
            clip.method = "CountComplete";
            clip.cancelMethod = "hide";
            // The counter starts inactive. Its ClipEvents runs only once something activates it.
            counter.gameObject.SetActive(false);
            controller.completeCounter = count;
            controller.gameCompletePanel = Complete(finish, canvas);

            RectTransform fail = Panel("GameFail", finish);
            fail.gameObject.Add<Animator>();
            TransportationGameFailController failed = fail.gameObject.Add<TransportationGameFailController>();
            failed.description = Build.Label("Description", fail, "", 0, 200, 800, 100);
            // The restart button calls restartLevel on the fail controller.
            Build.Btn("Restart", fail, "Restart", 0, -200, failed, "restartLevel");
            fail.gameObject.SetActive(false);
            controller.gameFailPanel = failed;
        }

        static Transform Complete(Transform finish, Transform canvas)
        {
            RectTransform panel = Panel("GameComplete", finish);
            panel.gameObject.Add<CanvasGroup>();
            TransportationGameCompleteController c = panel.gameObject.Add<TransportationGameCompleteController>();
            Build.Label("Title", panel, "LEVEL COMPLETE", 0, 700, 600, 100);
            // Three stars in a row at x -250, 0 and 250, all at y 520.
            c.solveStar = Star(panel, "Solve Star", -250);
            c.timeStar = Star(panel, "Time Star", 0);
            c.lineStar = Star(panel, "Line Star", 250);

            RectTransform achievements = Build.Ui("Achievements", panel, 0, 250, 800, 360);
            c.achievementGroup = achievements;
            // Achievement rows at y 120, 0 and -120 within their 360-high group.
            c.solved = Achievement(achievements, "Solved", 120);
            c.time = Achievement(achievements, "Time", 0);
            c.line = Achievement(achievements, "Lines", -120);

            RectTransform coins = Build.Ui("Coin Rewards", panel, 0, -50, 800, 120);
            c.coinGroup = coins;
            // The out arguments fill the controller's text fields directly, with no separate
            // assignment.
            c.coin_solved = CoinItem(coins, "Coin Solved", -250, out c.coin_solved_text);
            c.coin_time = CoinItem(coins, "Coin Time", 0, out c.coin_time_text);
            c.coin_line = CoinItem(coins, "Coin Lines", 250, out c.coin_line_text);
            c.screenShootImage = Build.Img("Screenshot", panel, 0, -250, 300, 200);
            // A second coin view, at the same spot as the scene's own. It is the target the
            // collected coins fly to.
            CoinViewController view = CoinView(panel, 400, 880);

            Button three = Build.Btn("Three Star Gift", panel, "Gift", 350, -420, null, null);
            three.gameObject.Add<Animator>();
            ThreeStarGiftButtonController threeGift = three.gameObject.Add<ThreeStarGiftButtonController>();
            threeGift.randomLineGift = randomLineGift;
            threeGift.randomTruckGift = randomTruckGift;
            threeGift.popupParent = canvas;
            three.onClick.AddPersistentListener(threeGift, "butttonClicked");
            // The three-star gift button starts hidden. It is handed to the complete controller as
            // its ThreeStarGift.
            three.gameObject.SetActive(false);
            c.ThreeStarGift = threeGift;

            Button gift = Build.Btn("Gift", panel, "Gift", -350, -420, null, null);
            gift.gameObject.Add<Animator>();
            GameCompleteGiftButtonController giftButton = gift.gameObject.Add<GameCompleteGiftButtonController>();
            giftButton.lineGift = lineGift;
            giftButton.randomLineGift = randomLineGift;
            giftButton.randomTruckGift = randomTruckGift;
            giftButton.popupParent = canvas;
            gift.onClick.AddPersistentListener(giftButton, "butttonClicked");

            c.nextLevelButton = Build.Btn("Next", panel, "Next", 0, -580, c, "nextLevel").transform;
            Build.Btn("Replay", panel, "Replay", -300, -720, c, "replay");
            Build.Btn("Menu", panel, "Menu", 0, -720, c, "levelMenu");
            Build.Btn("Share", panel, "Share", 300, -720, c, "shareButton");

            RectTransform fly = Build.Fill("Coin Collect", panel);
            CoinCollectAnimationController collect = fly.gameObject.Add<CoinCollectAnimationController>();
            collect.ItemCount = 10;
            // The coins fly from the solved-coin item to this panel's coin view.
            collect.from = c.coin_solved.transform;
            collect.to = view.transform;
            collect.MaxRadius = 100;
            collect.GenerateDuration = 0.3f;
            collect.MoveDuration = 0.8f;
            collect.MoveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            collect.SplashCurve = AnimationCurve.EaseInOut(0, 1, 1, 0);
            collect.ScaleRange = new Vector2(1, 1);
            collect.ScaleCurve = AnimationCurve.Linear(0, 0, 1, 1);
            // The coin prefab from Gifts, so Register must have run before this scene is built.
            collect.Prefabs = new[] { coinPrefab };
            c.CoinCollectAnimation = collect;
            panel.gameObject.SetActive(false);
            return panel;
        }

        static TransportationGameCompleteStarController Star(Transform panel, string name, float x)
        {
            Image star = Build.Img(name, panel, x, 520, 160, 160);
            star.gameObject.Add<Animator>();
            return star.gameObject.Add<TransportationGameCompleteStarController>();
        }

        static GameCompleteAchievementController Achievement(Transform group, string name, float y)
        {
            RectTransform row = Build.Ui(name, group, 0, y, 800, 100);
            GameCompleteAchievementController a = row.gameObject.Add<GameCompleteAchievementController>();
            a.content = Build.Label("Content", row, name, -100, 0, 500, 100);
            a.markImage = Build.Img("Mark", row, 320, 0, 80, 80);
            a.markCompleted = Build.Sprite("mark completed");
            a.markFail = Build.Sprite("mark fail");
            // A 6-high image laid over the content label at the same x and width, -100 and 500.
            a.sliceText = Build.Img("Slice", row, -100, 0, 500, 6).transform;
            return a;
        }

        static TransportationGameCompleteCoinItemController CoinItem(Transform group, string name, float x, out Text text)
        {
            RectTransform item = Build.Ui(name, group, x, 0, 200, 100);
            Build.Img("Coin", item, -60, 0, 60, 60);
            text = Build.Label("Text", item, "0", 40, 0, 120, 100);
            return item.gameObject.Add<TransportationGameCompleteCoinItemController>();
        }

        static Popup Hints(Transform canvas)
        {
            Popup ask = Build.Popup("Hint Ask", canvas);
            // Both hint popups carry an OverlapLineRegister, as the gift popups do.
            ask.gameObject.Add<OverlapLineRegister>();
            HintAskPopupController asking = ask.gameObject.Add<HintAskPopupController>();
            asking.descriptionText = "Use {0} coins?";
            asking.price = Build.Label("Price", ask.transform, "", 0, 200, 600, 100);
            Build.Btn("Coins", ask.transform, "Coins", -250, 0, asking, "showCoinHint");
            Build.Btn("Video", ask.transform, "Video", 250, 0, asking, "showHint");
            // Close hides only the asking popup. Its Video and Coins buttons call into its
            // controller.
            Build.Btn("Close", ask.transform, "Close", 0, -200, ask, "hide");

            Popup show = Build.Popup("Hint Popup", canvas);
            show.gameObject.Add<OverlapLineRegister>();
            show.gameObject.Add<HintPopupController>().hintImage = Build.Img("Image", show.transform, 0, 100, 800, 600);
            Build.Btn("Close", show.transform, "Close", 0, -400, show, "hide");
            // The asking controller holds the image popup so it can open it afterwards.
            asking.hintPopup = show;
            return ask;
        }

        static GameObject PauseMenu(Transform canvas, CoinViewController coins)
        {
            RectTransform menu = Panel("Pause Menu", canvas);
            menu.gameObject.Add<CanvasGroup>();
            GameplaySettingController settings = menu.gameObject.Add<GameplaySettingController>();
            settings.title = Build.Label("Title", menu, "", 0, 600, 600, 100);
            // Resume passes false to the menu's own SetActive, closing it with no controller
            // involved.
            Build.Btn("Resume", menu, "Resume", 0, 300, menu.gameObject, "SetActive", false);
            Build.Btn("Home", menu, "Home", 0, 150, settings, "HomeButton");
            Build.Btn("Replay", menu, "Replay", 0, 0, settings, "ReplayButton");
            Build.Btn("Share", menu, "Share", 0, -150, settings, "ShareButton");

            Popup lifeAlert = Build.Popup("Play Life Alert", menu);
            PlayLifeAlertController life = lifeAlert.gameObject.Add<PlayLifeAlertController>();
            life.popup = lifeAlert;
            Build.Label("Text", lifeAlert.transform, "This costs a life. Go on?", 0, 200, 800, 100);
            Build.Btn("OK", lifeAlert.transform, "OK", -150, 0, life, "OKButton");
            Build.Btn("Cancel", lifeAlert.transform, "Cancel", 150, 0, lifeAlert, "hide");
            // The life alert is a hidden popup inside the menu, reachable only through the
            // settings controller.
            settings.playLifeAlert = life;

            Popup refillAlert = Build.Popup("Refill Life Alert", menu);
            RefillLifeAlertController refill = refillAlert.gameObject.Add<RefillLifeAlertController>();
            refill.popup = refillAlert;
            RectTransform content = Build.Fill("Content", refillAlert.transform);
            Build.Label("Text", content, "Out of lives! Refill?", 0, 200, 800, 100);
            // Spending coins also refreshes the coin view, as the scene wires it.
            Build.Btn("Buy 5000", content, "5000", -250, 0, refill, "buyCoin").onClick.AddPersistentListener(coins, "UpdateUI", 0f, 0.6f);
            Build.Btn("Buy", content, "Buy", 250, 0, refill, "buyPurchase");
            Build.Btn("OK", content, "OK", 0, -200, refill, "OKButton");
            RectTransform full = Build.Fill("Content Full", refillAlert.transform);
            Build.Label("Text", full, "Lives are full", 0, 200, 800, 100);
            Build.Btn("OK", full, "OK", 0, -200, refill, "OKButton");
            // Only one of the two contents shows at a time. The full-lives content starts hidden,
            // and the controller holds both.
            full.gameObject.SetActive(false);
            refill.content = content;
            refill.content_full = full;
            settings.refillLifeAlert = refill;

            // The whole menu starts hidden until the pause button activates it.
            menu.gameObject.SetActive(false);
            return menu.gameObject;
        }
    }
}
