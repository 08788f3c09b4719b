/*
 * Keeps the open touches keyed by finger ID and drives each one's callbacks from touch phases. A
 * new finger is handed to registerNewTouch, which must be set. The handler claims the touch by
 * setting onTouchStart, and a touch left with a null onTouchStart is dropped at once. Drags and
 * ends then go only to claimed touches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultipleTouchController {
    public class Touch {
        /// <summary>
        /// While true, drags are skipped and lastPosition keeps its previous value.
        /// </summary>
        public bool freezing;
        public int fingerID;
        public Action<Vector2> onTouchStart;
        public Action<Vector2> onDragging;
        public Action<Vector2> onTouchEnd;
        public Vector2 lastPosition;
    }
    public Action<Touch> registerNewTouch;
    public List<Touch> touches = new List<Touch>();

    public void _registerNewTouch (int ID, Vector2 screenPosition) {
        // A Began for an ID that is still open ends the old touch first, so one ID never maps to
        // two entries.
        if (touches.Exists((_touch) => {
            return _touch.fingerID == ID;
        })) {
            _touchEnd(ID, screenPosition);
        }
        Touch newTouch = new Touch(){lastPosition = screenPosition};
        newTouch.fingerID = ID;
        touches.Add(newTouch);
        this.registerNewTouch(newTouch);
        if (newTouch.onTouchStart == null) {
            touches.Remove(newTouch);
        } else {
            newTouch.onTouchStart(screenPosition);
        }
    }
    public void _dragging (int ID, Vector2 screenPosition) {
        if (touches.Exists((_touch) => {
            return _touch.fingerID == ID;
        })) {
            Touch _touch = touches.Find((_touch2) => _touch2.fingerID == ID);
            if (!_touch.freezing){
                _touch.onDragging(screenPosition);
                _touch.lastPosition = screenPosition;
            }
            
        }
    }

    public void _touchEnd (int ID, Vector2 screenPosition) {

        Touch _touch = touches.Find((_touch2) => _touch2.fingerID == ID);
        if (_touch != null) {
            // The touch is removed before onTouchEnd runs, so releaseAllTouch always shrinks the
            // list and the callback no longer finds this touch.
            touches.Remove(_touch);
            _touch.onTouchEnd(screenPosition);
            _touch.lastPosition = screenPosition;
        }
    }

    public void touchUpdate (TouchPhase phase, int fingerId, Vector2 screenPosition) {
        if (phase == TouchPhase.Began) {
            _registerNewTouch(fingerId, screenPosition);
        } else if (phase == TouchPhase.Moved) {
            _dragging(fingerId, screenPosition);
        } else if (phase == TouchPhase.Stationary) {
            
        } else {
            // Ended, Canceled and any other phase end the touch; Stationary does nothing.
            _touchEnd(fingerId, screenPosition);
        }
    }

    public void touchUpdate (UnityEngine.Touch touch) {
        touchUpdate(touch.phase, touch.fingerId, touch.position);
    }

    public void releaseAllTouch () {
        while (touches.Count > 0) {
            this._touchEnd(touches[0].fingerID, touches[0].lastPosition);
        }
    }
}
