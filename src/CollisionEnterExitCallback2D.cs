using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Forwards this object's collision enter and exit messages as events of (this object, the
/// collision).
/// </summary>
public class CollisionEnterExitCallback2D : MonoBehaviour {
    [Serializable]
    public class CollisionEvent : UnityEvent<GameObject, Collision2D> { }

    public CollisionEvent onCollisionEnter = new CollisionEvent();
    public CollisionEvent onCollisionExit = new CollisionEvent();

    void OnCollisionEnter2D(Collision2D collision) {
        onCollisionEnter.Invoke(gameObject, collision);
    }

    void OnCollisionExit2D(Collision2D collision) {
        onCollisionExit.Invoke(gameObject, collision);
    }
}
