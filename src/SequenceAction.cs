/*
 * Queues actions in one static list shared by all instances. The next Awake, Start, FixedUpdate,
 * Update or LateUpdate of any active instance runs them, so queued actions wait until an instance
 * is active. clearAll drops anything still pending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SequenceAction : MonoBehaviour
{
    private static List<Action> actions = new List<Action>();
    private static bool haveAction = false;

    public bool UpdateOnAwake = true;
    public bool UpdateOnStart = true;

    private void Awake()
    {
        if (UpdateOnAwake)
        {
            UpdateAction();
        }
    }

    private void Start()
    {
        if (UpdateOnStart)
        {
            UpdateAction();
        }
    }

    private void FixedUpdate()
    {
        UpdateAction();
    }

    private void Update()
    {
        UpdateAction();
    }

    private void LateUpdate()
    {
        UpdateAction();
    }

    private void UpdateAction()
    {
        if (!haveAction) { return; }
        haveAction = false;
        // The queue is copied and then cleared before running. Actions added while the loop runs
        // therefore wait for the next callback instead of changing the loop.
        Action[] iteratability = actions.ToArray();
        actions.Clear();
        foreach(var action in iteratability)
        {
            action();
        }
    }

    public static void addAction(Action action)
    {
        actions.Add(action);
        haveAction = true;
    }


    public static void clearAll()
    {
        actions.Clear();
        haveAction = false;
    }
}
