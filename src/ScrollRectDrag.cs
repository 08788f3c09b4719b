/*
 * Relays the EventSystem's begin-drag and end-drag callbacks on this object as parameterless
 * UnityEvents, so other scripts can subscribe without implementing the handler interfaces.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ScrollRectDrag : MonoBehaviour, IBeginDragHandler,IEndDragHandler {

    [HideInInspector]
    public UnityEvent onBeginDrag;
    [HideInInspector]
    public UnityEvent onEndDrag;

    /// <summary>
    /// AddComponent runs Awake at once, so both events exist before a script that has just added
    /// this component subscribes to them.
    /// </summary>
    void Awake() {
        if (onBeginDrag == null) {
            onBeginDrag = new UnityEvent();
        }
        if (onEndDrag == null) {
            onEndDrag = new UnityEvent();
        }
    }

    public void OnBeginDrag(PointerEventData data) {
        if (onBeginDrag != null) {
            onBeginDrag.Invoke();
        }
    }

    public void OnEndDrag(PointerEventData data) {
        if (onEndDrag != null) {
            onEndDrag.Invoke();
        }
    }
}
