/*
 * Shows how many lines the player has created against the level's solveLines target, as text such
 * as 3/5.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineCounterController : MonoBehaviour {
    public Text text;

    [System.NonSerialized]
    public int solvableLine;

    [System.NonSerialized]
    public int lineCount;

    // Use this for initialization
    void Start() {
        LevelPrefabController levelInfo = FindObjectOfType<LevelPrefabController>();
        solvableLine = levelInfo.solveLines;
        LineUpdater lineUpdater = FindObjectOfType<LineUpdater>();
        if (lineUpdater != null) {
            // Only line creation is counted, so the count never goes down. Without a LineUpdater,
            // the display stays at 0 over the target.
            lineUpdater.onNewLineCreated.AddListener((LinePhysics2D drawer) => { addNewLine(); });
        }
        text.text = "" + lineCount + "/" + solvableLine;
    }

    void addNewLine() {
        lineCount++;
        text.text = "" + lineCount + "/" + solvableLine;
    }
}
