/*
 * Pauses game time while any line is being drawn and starts the level timer on the player's first
 * action. Lines are tracked between LineUpdater's init and finish events. Once the game has
 * started, timeScale is 0 while any tracked line remains and 1 when none are left. The first line
 * drawn or the first left or right move press starts the TimeCounterController, whichever happens
 * first.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStartStopController : MonoBehaviour {
    private bool started;
    /// <summary>
    /// Lines currently being drawn. Each is added on onLineInit and removed on onLineFinish.
    /// </summary>
    private List<LinePhysics2D> drawingLine = new List<LinePhysics2D>();

    // Use this for initialization
    void Start() {
        LineUpdater lineUpdater = FindObjectOfType<LineUpdater>();
        if (lineUpdater != null) {
            lineUpdater.onLineInit.AddListener((LinePhysics2D drawer) => { drawingLine.Add(drawer); UpdateStatus(); });
            lineUpdater.onLineFinish.AddListener((LinePhysics2D drawer) => { drawingLine.Remove(drawer); UpdateStatus(); });
        }

        MoveButtonController moveButton = FindObjectOfType<MoveButtonController>();
        if (moveButton != null) {
            // Shared by both move buttons. The started flag means the timer is started at most
            // once, even when UpdateStatus has already started it.
            System.Action onButtonStart = () => {
                if (!started) {
                    started = true;
                    TimeCounterController timeUI = FindObjectOfType<TimeCounterController>();
                    if (timeUI != null) {
                        timeUI.startCount();
                    }
                }
            };
            moveButton.onLeftStart.AddListener(() => {
                onButtonStart();
            });

            moveButton.onRightStart.AddListener(() => {
                onButtonStart();
            });
        }
    }

    private void UpdateStatus() {
        if (started) {
            if (drawingLine.Count == 0) {
                Time.timeScale = 1;
            } else {
                Time.timeScale = 0;
            }
        } else {
            // Before the game has started, the first line to begin drawing starts the timer and
            // freezes time at once. While nothing is drawing, timeScale is left as it is.
            if (drawingLine.Count != 0) {
                started = true;
                TimeCounterController timeUI = FindObjectOfType<TimeCounterController>();
                if (timeUI != null) {
                    timeUI.startCount();
                }
                Time.timeScale = 0;
            }
        }
    }
}
