/*
 * Builds the scrolling level map in Awake. It clones one board per itemPerBoard levels and one
 * tile per level. Each board's package lock is set up from GameLevelPackagePref, and any package
 * whose star requirement the player's total stars already meet is unlocked. Tile clicks go to
 * ButtonClicked, which checks lives and then opens either the description popup or the pre-open
 * purchase popup. Start keeps the panel transparent until layout settles, centres the board
 * holding the last played level, and then raises onViewEnabled. UpdatePackageLocks must run after
 * any unlock so that only the first locked package offers buy buttons.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameMap_LevelPanelController : MonoBehaviour {
    public LevelPreopenPopup levelPreOpenPopup;
    public LevelDescriptionPopupController levelDescriptionPopup;
    public RefillLifeAlertController reffillLifeAlertPopup;

    public int itemPerBoard = 9;
    public int preOpenLevel = 1;
    public UnityEngine.Events.UnityEvent onViewEnabled = new UnityEvent();

    ScrollRect scrollRect;
    Transform lastPlayLevel;

    LevelPackageLockController[] locksController;
    bool opened = false;

    void Awake() {
        // The panel stays invisible until the layout callback set up in Start has centred the
        // view.
        GetComponent<CanvasGroup>().alpha = 0;
        showButtons(false);
        scrollRect = GetComponent<ScrollRect>();

        // Child 0 of the scroll content is the board template. It is deactivated so clones start
        // inactive, and they are only shown once every board is filled.
        RectTransform boardTemplate = scrollRect.content.GetChild(0).GetComponent<RectTransform>();
        boardTemplate.gameObject.SetActive(false);

        int boardN = Mathf.CeilToInt(GameLevelList.numberOfLevels * 1.0f / itemPerBoard);
        int lastPlayLevelID = GameLevelList.i.lastPlayLevel.value;
        List<RectTransform> boardGenerated = new List<RectTransform>();
        List<LevelTileButton> levelsButton = new List<LevelTileButton>();
        List<LevelPackageLockController> levelPackageLocks = new List<LevelPackageLockController>();

        // The first board is set up before the loop. Its lock uses package index 0 (0 stars, price
        // 0) and the key "LevelPackage1", and it covers levels 1 to itemPerBoard.
        RectTransform board = generateBoard(boardTemplate);
        LevelPackageLockController locksController = board.GetComponentInChildren<LevelPackageLockController>(true);
        levelPackageLocks.Add(locksController);

        int levelID = levelsButton.Count + 1;
        int toLevelID = levelsButton.Count + itemPerBoard;

        bool[][] stars = new bool[GameLevelList.numberOfLevels][];
        int totalStar = 0;
        // Totals the stars over every level once, so each lock can show progress against its
        // requirement.
        for (int levelIndex = 0; levelIndex < GameLevelList.numberOfLevels; levelIndex++) {
            GameLevelInfo levelInfo = GameLevelList.i.levels[levelIndex];
            bool[] star = levelInfo.getStars();
            stars[levelIndex] = star;
            totalStar += star.Aggregate(0, (result, value) => result += (value ? 1 : 0));
        }

        GameLevelPackagePref.PackageInfo levelPackageInfo = GameLevelPackagePref.getLevelPackageInfo(levelPackageLocks.Count - 1);
        locksController.key = "LevelPackage" + levelPackageLocks.Count;
        locksController.starText.text = totalStar + "/" + levelPackageInfo.star;
        // The range is clamped to the number of levels. With 20 levels and 9 per board, the third
        // board reads "level 19 - 20" rather than "19 - 27".
        locksController.description.text = "Need " + levelPackageInfo.star + " star to play level " + Mathf.Min(levelID, GameLevelList.numberOfLevels) + " - " + Mathf.Min(toLevelID, GameLevelList.numberOfLevels);
        locksController.price = levelPackageInfo.price;
        locksController.priceText.text = levelPackageInfo.price.ToString();

        RectTransform levelTemplate = board.Find("Level").GetComponent<RectTransform>();

        int itemInCurrentBoard = 0;
        // Read by the second loop; it starts from level 0's own state because level 0 has no
        // predecessor.
        bool previousLevelPassed = GameLevelList.i.levels[0].levelPassed();
        for (int i = 0; i < GameLevelList.numberOfLevels; i++) {
            // When a board is full, it is recorded and a new board is cloned. The finished board's
            // template tile is destroyed so it does not remain as an extra, unconfigured tile.
            if (itemInCurrentBoard == itemPerBoard) {
                itemInCurrentBoard = 0;
                boardGenerated.Add(board);
                Destroy(levelTemplate.gameObject);

                board = generateBoard(boardTemplate);
                levelTemplate = board.Find("Level").GetComponent<RectTransform>();

                locksController = board.GetComponentInChildren<LevelPackageLockController>(true);
                levelPackageLocks.Add(locksController);

                levelID = levelsButton.Count + 1;
                toLevelID = levelsButton.Count + itemPerBoard;
                // The package index is the lock's position in the list (Count - 1), and the key
                // uses Count, so board n uses index n-1 and the key "LevelPackage" + n.
                levelPackageInfo = GameLevelPackagePref.getLevelPackageInfo(levelPackageLocks.Count - 1);
                locksController.key = "LevelPackage" + levelPackageLocks.Count;
                locksController.starText.text = totalStar + "/" + levelPackageInfo.star;
                locksController.description.text = "Need " + levelPackageInfo.star + " star to play level " + Mathf.Min(levelID, GameLevelList.numberOfLevels) + " - " + Mathf.Min(toLevelID, GameLevelList.numberOfLevels);
                locksController.price = levelPackageInfo.price;
                locksController.priceText.text = levelPackageInfo.price.ToString();
            }

            RectTransform levelButton = FuncIns.Instantiate(levelTemplate, levelTemplate.parent);
            LevelTileButton levelTileButton = levelButton.GetComponent<LevelTileButton>();
            levelsButton.Add(levelTileButton);
            itemInCurrentBoard++;

            // The last level closes the final board, which may hold fewer than itemPerBoard tiles.
            if (i == GameLevelList.numberOfLevels - 1) {
                boardGenerated.Add(board);
                Destroy(levelTemplate.gameObject);
            }
        }
        this.locksController = levelPackageLocks.ToArray();

        for (int i = 0; i < GameLevelList.numberOfLevels; i++) {
            GameLevelInfo levelInfo = GameLevelList.i.levels[i];
            bool[] star = stars[i];
            int numberOfStar = star.Aggregate(0, (result, isStar) => (isStar ? result + 1 : result));
            LevelTileButton levelTile = levelsButton[i];
            bool levelPassed = levelInfo.levelPassed();
            bool levelPreOpen = levelInfo.isLevelPreopen();
            // A tile is open if it falls within the first preOpenLevel levels, is passed, was
            // pre-opened by purchase, or follows a passed level.
            bool preOpen = i < preOpenLevel || levelPassed || levelPreOpen || previousLevelPassed;
            levelTile.SetView(i, numberOfStar, preOpen);
            // levelTile and levelInfo are declared inside the loop, so each listener captures its
            // own tile and level.
            levelTile.onButtonTouched.AddListener(() => ButtonClicked(levelTile, levelInfo));
            // Start centres the view on this tile's board, so lastPlayLevelID is expected to match
            // a level index.
            if (i == lastPlayLevelID) {
                lastPlayLevel = levelTile.transform;
            }
            previousLevelPassed = levelPassed;
        }

        // The template is destroyed only after every clone exists. Boards are activated only after
        // all their tiles are configured.
        Destroy(boardTemplate.gameObject);
        foreach (RectTransform generatedBoard in boardGenerated) {
            generatedBoard.gameObject.SetActive(true);
        }

        // Lock i was created with package index i, so the same requirement is checked here. For
        // example, 120 total stars unlock indexes 0 to 3 (0, 0, 70, 115 stars), while index 4
        // needs 160.
        for (int i = 0; i < this.locksController.Length; i++) {
            if (this.locksController[i].isUnlocked()) {
                continue;
            }
            GameLevelPackagePref.PackageInfo levelPackageRequire = GameLevelPackagePref.getLevelPackageInfo(i);
            if (levelPackageRequire.star <= totalStar) {
                this.locksController[i].setUnlocked();
            }
        }

        UpdatePackageLocks();
    }

    /// <summary>
    /// lastPlayLevel.parent is the board and its parent is the scroll content. The code waits for
    /// the content's size to change, then for its last board to move, before centring. Each
    /// callback component destroys itself after firing once.
    /// </summary>
    void Start() {
        showButtons(true);
        ContentDimensionChangeCallBack ContentDimensionCallback = lastPlayLevel.parent.parent.gameObject.AddComponent<ContentDimensionChangeCallBack>();
        ContentDimensionCallback.onChange.AddListener(delegate
        {
            Transform LastLayout = lastPlayLevel.parent.parent.GetChild(lastPlayLevel.parent.parent.childCount - 1);
            ContentPositionChangeCallBack LastLayoutPositionCallback = LastLayout.gameObject.AddComponent<ContentPositionChangeCallBack>();
            LastLayoutPositionCallback.onChange.AddListener(delegate
            {
                levelPositionChange(lastPlayLevel.parent.GetComponent<RectTransform>());
                GetComponent<CanvasGroup>().alpha = 1;
                Destroy(LastLayoutPositionCallback);

                onViewEnabled.Invoke();
            });
            Destroy(ContentDimensionCallback);
        });
    }

    /// <summary>
    /// Unlocked locks are hidden. The first locked one shows its buy buttons, and every later
    /// locked one hides them with content shifted down. Each lock is moved to last sibling so it is
    /// drawn over its board's tiles.
    /// </summary>
    public void UpdatePackageLocks() {
        bool blocked = false;
        for (int i = 0; i < locksController.Length; i++) {
            if (locksController[i].isUnlocked()) {
                locksController[i].gameObject.SetActive(false);
            } else {
                locksController[i].gameObject.SetActive(true);
                if (blocked) {
                    locksController[i].blockBuy(false);
                } else {
                    locksController[i].blockBuy(true);
                }
                blocked = true;
            }
            locksController[i].transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// With less than one life, only the refill alert appears. An open tile shows the description
    /// popup. A closed tile offers the pre-open purchase, and on success the level is marked
    /// pre-opened and started directly.
    /// </summary>
    public void ButtonClicked(LevelTileButton button, GameLevelInfo levelInfo) {
        float currentLife = PlayLifePref.getLife();
        if (currentLife < 1f) {
            reffillLifeAlertPopup.show(() => {

            });
        } else {
            if (button.preOpen) {
                openLevel(levelInfo.levelID);
            } else {
                levelPreOpenPopup.show(levelInfo, level => {
                    levelInfo.setLevelPreOpen();
                    openLevel(levelInfo.levelID, true);
                }, () => {

                });
            }
        }
    }

    /// <summary>
    /// Searches include inactive children. The scroll buttons and indicator are hidden in Awake and
    /// shown again in Start.
    /// </summary>
    void showButtons(bool show) {
        ScrollRectButtonController scrollButtons = transform.GetComponentInChildren<ScrollRectButtonController>(true);
        AnchorPanelController indicatorPanel = transform.GetComponentInChildren<AnchorPanelController>(true);
        if (scrollButtons != null) {
            scrollButtons.gameObject.SetActive(show);
        }
        if (indicatorPanel != null) {
            indicatorPanel.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// The clone is appended after its siblings, and its title shows its sibling index. With the
    /// template still at index 0, boards are numbered 1, 2, 3 and so on.
    /// </summary>
    RectTransform generateBoard(RectTransform board) {
        RectTransform generatedBoard = FuncIns.Instantiate(board, board.parent);
        Text label = generatedBoard.Find("Title").GetComponentInChildren<Text>();
        label.text = generatedBoard.GetSiblingIndex().ToString();
        return generatedBoard;
    }

    /// <summary>
    /// A forced open starts the level scene and logs it, guarded by opened so that a panel starts
    /// at most one level. A non-forced open only shows the description popup.
    /// </summary>
    public void openLevel(int levelID, bool forceOpen = false) {
        if (forceOpen) {
            if (opened) {
                return;
            }
            opened = true;
            SceneSwitch.openLevel(levelID, true);
            FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Start_Level, "Start_" + (levelID + 1));
        } else {
            levelDescriptionPopup.show(levelID);
        }
    }

    /// <summary>
    /// Shifts the content horizontally only, by the world-space gap between the viewport centre and
    /// the board centre.
    /// </summary>
    void levelPositionChange(RectTransform board) {
        Vector2 containerMid = getMidPosition(scrollRect.transform.GetComponent<RectTransform>());
        Vector2 childMid = getMidPosition(board);
        scrollRect.content.Translate(new Vector3(containerMid.x - childMid.x, 0));
    }

    /// <summary>
    /// Converts the rect's local centre to world space. A rect from (-100, -50) to (100, 50) has
    /// its centre at local (0, 0).
    /// </summary>
    Vector2 getMidPosition(RectTransform transform) {
        return transform.TransformPoint(transform.rect.min + (transform.rect.max - transform.rect.min) / 2);
    }
}
