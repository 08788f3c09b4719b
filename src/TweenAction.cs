using System;
using UnityEngine;

/// <summary>
/// Calls action every frame with a value going from range.x to range.y over duration, then
/// onFinish, then removes itself. Destroying the component stops it.
/// </summary>
public class TweenAction : MonoBehaviour {
    public Action onFinish;

    Action<float> action;
    Vector2 range;
    float duration;
    AnimationCurve curve;
    float elapsed;
    bool ignore;

    public static TweenAction addTweenAction(GameObject target, Action<float> action, Vector2 range, float duration, AnimationCurve curve = null) {
        TweenAction tween = target.AddComponent<TweenAction>();
        tween.action = action;
        tween.range = range;
        tween.duration = duration;
        tween.curve = curve;
        // With no duration the end value is applied at once; onFinish still comes on the first
        // Update, so callers can set it after this returns.
        if (duration <= 0) {
            tween.apply(1);
        }
        return tween;
    }

    public TweenAction ignoreTimeScale(bool ignore) {
        this.ignore = ignore;
        return this;
    }

    void Update() {
        float t = 1;
        if (duration > 0) {
            elapsed += ignore ? Time.unscaledDeltaTime : Time.deltaTime;
            t = Mathf.Clamp01(elapsed / duration);
            apply(t);
        }
        if (t >= 1) {
            if (onFinish != null) {
                onFinish();
            }
            Destroy(this);
        }
    }

    void apply(float t) {
        float value = Mathf.LerpUnclamped(range.x, range.y, curve != null ? curve.Evaluate(t) : t);
        if (action != null) {
            action(value);
        }
    }
}
