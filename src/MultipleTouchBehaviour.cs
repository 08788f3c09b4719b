/*
 * Turns mouse or touch input into Began, Moved and Ended calls on a MultipleTouchController each
 * Update, after skipping delayFrame frames; the mouse acts as finger -1. With useEventTrigger,
 * pointerCount rises on PointerDown and falls on PointerUp for this object. A new touch is passed
 * on only while pointerCount is above 0; moves and ends always pass.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class MultipleTouchBehaviour : MonoBehaviour {
    public MultipleTouchController multiTouchController = new MultipleTouchController();
    bool inUpdating = true;
    public bool useEventTrigger;
    Vector3 lastMousePosition;

    public int delayFrame = 0;
    int pointerCount = 0;
    protected void Awake () {
        if (useEventTrigger) {
            FuncGO.addEventTrigger(this.transform, EventTriggerType.PointerDown, ()=> {
                pointerCount++;
            });
            FuncGO.addEventTrigger(this.transform, EventTriggerType.PointerUp, ()=> {
                pointerCount--;
            });
        }
    }

    protected void Update () {
        if (delayFrame > 0){
            delayFrame--;
            return;
        }
        if (!inUpdating){
            return;
        }
        if (Input.touchCount == 0) {
            bool got = false;
            // Release is handled before press, so an up and a down in one frame end the old touch
            // before a new one begins.
            if (Input.GetMouseButtonUp(0)){
                multiTouchController.touchUpdate(TouchPhase.Ended, -1, Input.mousePosition);
                got = true;
            }
            if (Input.GetMouseButtonDown(0)) {
                if (!useEventTrigger || pointerCount > 0 ) {
                    multiTouchController.touchUpdate(TouchPhase.Began, -1, Input.mousePosition);
                    lastMousePosition = Input.mousePosition;
                    got = true;
                }
            }
            if (!got && Input.GetMouseButton(0)) {
                // lastMousePosition changes only on press, so Moved is sent every frame the held
                // mouse sits away from its press point.
                if (lastMousePosition.x != Input.mousePosition.x || lastMousePosition.y != Input.mousePosition.y) {
                    multiTouchController.touchUpdate(TouchPhase.Moved, -1, Input.mousePosition);
                }
            }
        } else {
            for (int i = 0; i < Input.touchCount; i++) {
                Touch touch = Input.touches[i];
               if (!useEventTrigger || (touch.phase != TouchPhase.Began || pointerCount > 0))
                    multiTouchController.touchUpdate(Input.touches[i]);
            }
        }
    }
    void OnEnable () {

    }

    void OnDisable()
    {
        // Ends each open touch so its handlers still get onTouchEnd.
        multiTouchController.releaseAllTouch();
    }

    void OnDestroy () {
    }
}
