/*
 * Drives a numbered counter through its Animator. StartCount activates the object and fires the
 * reset trigger, and StopCount fires the stop trigger. resetValue and addValue rewrite the child
 * text, and CountComplete raises onCounterComplete once and then removes this component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameCounterController : MonoBehaviour {
    /// <summary>
    /// Value of counter
    /// </summary>
    private int value = 1;

    private Animator _anim;

    /// <summary>
    /// The Animator is fetched on first use and cached, so it works even before Awake has cached
    /// anything.
    /// </summary>
    public Animator anim {
        get {
            if(_anim == null) {
                _anim = GetComponent<Animator>();
            }
            return _anim;
        }
    }

    private bool completed;

    /// <summary>
    /// Called when counter 1 ~ 0 completed.
    /// </summary>
    public UnityEvent onCounterComplete;

    private void Awake() {
    }

    public void StartCount() {
        gameObject.SetActive(true);
        anim.SetTrigger("reset");
    }

    public void StopCount() {
        anim.SetTrigger("stop");
    }

    public void hide() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The completed flag stops repeated calls from invoking onCounterComplete twice. Destroy(this)
    /// removes only this component, so the counter object itself stays in the scene.
    /// </summary>
    public void CountComplete() {
        if (completed) {
            return;
        }
        completed = true;
        onCounterComplete.Invoke();

        Destroy(this);
    }

    public void resetValue() {
        value = 1;
        setText(value.ToString());
    }

    public void addValue() {
        value++;
        setText(value.ToString());
    }

    /// <summary>
    /// exchange text to new text value.
    /// </summary>
    public void setText(string text) {
        // Looks up the first Text on this object or its children on every call.
        GetComponentInChildren<Text>().text = text;
    }
}
