/*
 * Tracks which rocks are inside a trigger area and whether the load counts as collected. A
 * callback component added at runtime adds and removes rocks as they cross the trigger. Every 0.5
 * seconds the state is checked again. onCollectedChanged fires only when the result flips, and
 * listeners read isCollected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RockCollectorController : MonoBehaviour
{
    public int activeCollider;
    public Collider2D[] colliders;
    public int minimumRocksNumber;
    public Transform trigger;
    public List<RockController> rocks = new List<RockController>();
    [NonSerialized]
    public bool isCollected;
    public UnityEvent onCollectedChanged;

    private void Start()
    {
        // activeCollider picks which collider to enable. TruckUpdater writes it right after it
        // creates the truck, which is before this Start runs.
        colliders[activeCollider].enabled = true;
        TriggerEnterExitCallback2D callback = trigger.gameObject.AddComponent<TriggerEnterExitCallback2D>();
        callback.onTriggerEnter.AddListener((GameObject obj, Collider2D coll) =>
        {
            RockController rockController = coll.GetComponentInParent<RockController>();
            // A rock with several colliders could enter more than once, so it is only added if it
            // is not already listed.
            if (rockController != null && !rocks.Contains(rockController)) rocks.Add(coll.GetComponentInParent<RockController>());
        });
        callback.onTriggerExit.AddListener((GameObject obj, Collider2D coll) =>
        {
            // The rock is looked up through the collider that left, and a rock that is not listed
            // is simply not found.
            rocks.Remove(coll.GetComponentInParent<RockController>());
        });
        InvokeRepeating("UpdateState", 0.5f, 0.5f);
    }

    private void UpdateState()
    {
        bool collected = isCollectedRocks();
        // Comparing with the last value keeps the event from firing on every poll.
        if (collected != isCollected)
        {
            this.isCollected = collected;
            this.onCollectedChanged.Invoke();
        }
    }

    private bool isCollectedRocks()
    {
        // Both conditions must hold: enough rocks inside, and RockController reporting that every
        // rock is idle.
        if (rocks.Count < minimumRocksNumber) return false;
        if (!RockController.isAllRockIdle()) return false;
        return true;
    }

    private bool isExist(RockController rock, RockController[][] requireRocks)
    {
        return requireRocks.Aggregate(false, (result, _rocks) => _rocks.Contains(rock) ? true : result);
    }

    private bool isCorrectRequire(List<RockController> rocks, RockController[][] requireRocks)
    {
        Debug.Log(requireRocks);
        return requireRocks.Aggregate(true, (result, requirer) => isIntersecValue(requirer, rocks.ToArray()) ? result : false);
    }

    private bool isIntersecValue(RockController[] rocks, RockController[] list2)
    {
        return rocks.Aggregate(false, (result, rock) => list2.Contains(rock) ? true : result);
    }

    public int getNumberOfRock()
    {
        return rocks.Count;
    }
}
