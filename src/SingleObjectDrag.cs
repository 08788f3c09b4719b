/*
 * A touch target that matches while the mouse is over its Collider2D, and moves the object to the
 * finger's world position while dragging.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SingleObjectDrag : SubMultipleTouchController
{
    Collider2D colliders;
    public override bool isMatch (Vector2 screenPosition) {
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (colliders.OverlapPoint(mousePos)) {
            return true;
        }
        return false;
    }

    new void Awake () {
        base.Awake();
        colliders = GetComponent<Collider2D>();
        registerNewTouch = touch => {
            // Empty handlers still claim the touch, because a null onTouchStart makes the
            // controller drop it.
            touch.onTouchStart = (screenPosition) => {
            };
            touch.onDragging = (screenPosition) => {
                // Unity's comparison treats a destroyed object as null, so a drag after
                // destruction does nothing.
                if (this != null) {
                    Vector2 pos = Camera.main.ScreenToWorldPoint(screenPosition);
                    this.transform.position = pos;
                }
            };
            touch.onTouchEnd = (screenPosition) => {
            };
        };
    }
}
