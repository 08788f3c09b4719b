using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Forwards this object's trigger messages as events of (this object, the other collider).
/// </summary>
public class TriggerCallback2D : MonoBehaviour {
    [Serializable]
    public class TriggerEvent : UnityEvent<GameObject, Collider2D> { }

    public TriggerEvent onTriggerEnter = new TriggerEvent();
    public TriggerEvent onTriggerStay = new TriggerEvent();
    public TriggerEvent onTriggerExit = new TriggerEvent();

    void OnTriggerEnter2D(Collider2D other) {
        onTriggerEnter.Invoke(gameObject, other);
    }

    void OnTriggerStay2D(Collider2D other) {
        onTriggerStay.Invoke(gameObject, other);
    }

    void OnTriggerExit2D(Collider2D other) {
        onTriggerExit.Invoke(gameObject, other);
    }
}
