/*
 * Feeds mouse or touch input to a MultipleTouchController in FixedUpdate, with the mouse as finger
 * -1. Awake creates the controller only when none is assigned.
 */
using UnityEngine;

public abstract class MultipleTouchFixedUpdateBehaviour : MonoBehaviour {
    public MultipleTouchController multiTouchController;
    Vector3 lastMousePosition;
    // The button's state at the last fixed step: Input's down and up flags last one frame, which
    // may hold no fixed step.
    bool mouseHeld;

    protected void Awake () {
        if (multiTouchController == null) {
            multiTouchController = new MultipleTouchController();
        }
    }
    void FixedUpdate () {
        if (Input.touchCount == 0) {
            // Press and release are detected as changes between steps, so a click that starts and
            // ends between two fixed steps reads up at both and produces no touch.
            if (mouseHeld && !Input.GetMouseButton(0)){
                multiTouchController.touchUpdate(TouchPhase.Ended, -1, Input.mousePosition);
            }
            if (!mouseHeld && Input.GetMouseButton(0)) {
                multiTouchController.touchUpdate(TouchPhase.Began, -1, Input.mousePosition);
                lastMousePosition = Input.mousePosition;
            } else if (Input.GetMouseButton(0)) {

                // lastMousePosition changes only on press, so Moved repeats each step the held
                // mouse is off its press point.
                if (lastMousePosition.x != Input.mousePosition.x || lastMousePosition.y != Input.mousePosition.y) {
                    multiTouchController.touchUpdate(TouchPhase.Moved, -1, Input.mousePosition);
                }
            }
            mouseHeld = Input.GetMouseButton(0);
        } else {
            for (int i = 0; i < Input.touchCount; i++) {
                multiTouchController.touchUpdate(Input.touches[i]);
            }
        }
    }

    void OnDestroy () {
    }
}
