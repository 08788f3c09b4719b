/*
 * Counts down the level's time limit on a clock fill image and a seconds label. time stays at -1,
 * so nothing counts, until startCount sets it to 0. Update then adds scaled or unscaled delta
 * time. Game completion or failure stops the counting.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TimeCounterController : MonoBehaviour {
    public Image clockTop;
    public Text text;

    [System.NonSerialized]
    public float time = -1;

    public bool useTimeScale = true;

    private bool updating = true;

    [System.NonSerialized]
    public float solvableTime;

    private bool endView;

    public UnityEvent onStartCount = new UnityEvent();

    void Start() {
        LevelPrefabController levelInfo = FindObjectOfType<LevelPrefabController>();
        // Example: a solveTime of 30 gives a solvableTime of 29. At a time of 10.4, the label
        // shows floor(18.6) = 18s and the fill is 1 - 10.4/29, about 0.64.
        solvableTime = levelInfo.solveTime - 1;

        UpdateView();

        GameFinishController.i.onGameCompleted.AddListener(gameFinish);
        GameFinishController.i.onGameFailed.AddListener(gameFinish);
    }

    void Update() {
        if(!updating) {
            return;
        }

        if(time >= 0) {
            time += useTimeScale ? Time.deltaTime : Time.unscaledDeltaTime;
            if (!endView) {
                UpdateView();
            }
            // Once time passes the limit, the view freezes at 0s with an empty fill, while time
            // itself keeps counting.
            if (time > solvableTime) {
                endView = true;
            }
        }
    }

    private void UpdateView() {
        clockTop.fillAmount = Mathf.Clamp(1 - time / solvableTime, 0, 1);
        text.text = "" + Mathf.FloorToInt(Mathf.Clamp(solvableTime - time, 0, solvableTime)) + "s";
    }

    private void gameFinish() {
        updating = false;
        endView = true;
    }

    public void startCount() {
        time = 0;
        onStartCount.Invoke();
    }
}
