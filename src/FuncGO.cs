using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public static class FuncGO {

    /// <summary>
    /// Runs action after delay seconds of scaled time.
    /// </summary>
    public static IEnumerator delayCoroutine(Action action, float delay) {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// Runs action after delay seconds of real time, so it also runs while the game is paused.
    /// It always waits at least one frame, so a 0 delay runs after the caller's frame.
    /// </summary>
    public static IEnumerator delayCoroutineRealtime(Action action, float delay) {
        float end = Time.realtimeSinceStartup + delay;
        do {
            yield return null;
        } while (Time.realtimeSinceStartup < end);
        action();
    }

    public static void addEventTrigger(Transform transform, EventTriggerType type, Action action) {
        EventTrigger trigger = transform.GetComponent<EventTrigger>();
        if (trigger == null) {
            trigger = transform.gameObject.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener((BaseEventData data) => {
            action();
        });
        trigger.triggers.Add(entry);
    }
}
