/*
 * Every instance joins the shared static subTouchs list in Awake and leaves it in OnDestroy, so
 * the touch routers choose among live targets by parentTag, isMatch and order.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SubMultipleTouchController : MonoBehaviour {
    public int order;
    public string parentTag;
    public System.Action<MultipleTouchController.Touch> registerNewTouch;
    public abstract bool isMatch(Vector2 screenPosition);

    public static List<SubMultipleTouchController> subTouchs = new List<SubMultipleTouchController>();

    protected void Awake () {
        subTouchs.Add(this);
    }

    protected void OnDestroy () {
        subTouchs.Remove(this);
    }
}
