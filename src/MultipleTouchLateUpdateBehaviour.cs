/*
 * Feeds mouse or touch input to a MultipleTouchController in LateUpdate, treating the mouse as
 * finger -1 when no touches exist.
 */
using UnityEngine;

public abstract class MultipleTouchLateUpdateBehaviour : MonoBehaviour {

    Vector3 lastMousePosition;
    public MultipleTouchController multiTouchController = new MultipleTouchController();

    void LateUpdate () {
        if (Input.touchCount == 0) {
            if (Input.GetMouseButtonUp(0)){
                multiTouchController.touchUpdate(TouchPhase.Ended, -1, Input.mousePosition);
            }
            // Release is processed first; because of the else, a frame that sends Began never also
            // sends Moved.
            if (Input.GetMouseButtonDown(0)) {
                multiTouchController.touchUpdate(TouchPhase.Began, -1, Input.mousePosition);
                lastMousePosition = Input.mousePosition;
            } else if (Input.GetMouseButton(0)) {

                // lastMousePosition changes only on press, so Moved repeats each frame the held
                // mouse is off its press point.
                if (lastMousePosition.x != Input.mousePosition.x || lastMousePosition.y != Input.mousePosition.y) {
                    multiTouchController.touchUpdate(TouchPhase.Moved, -1, Input.mousePosition);
                }
            }
        } else {
            for (int i = 0; i < Input.touchCount; i++) {
                multiTouchController.touchUpdate(Input.touches[i]);
            }
        }
    }

    void OnDestroy () {
    }
}
