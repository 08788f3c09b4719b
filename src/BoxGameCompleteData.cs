/*
 * When this object wakes, it copies the elapsed time from the scene's time counter and the current
 * line count, for the completion screen.
 */
using UnityEngine;

public class BoxGameCompleteData : MonoBehaviour {
    [System.NonSerialized]
    public float time;

    [System.NonSerialized]
    public int lines;

    void Awake() {
        time = FindObjectOfType<TimeCounterController>().time;
        lines = FindObjectOfType<MultipleLineDrawController>().linesCount();
    }
}
