/*
 * Fires a named Animator trigger on Play. Completed raises onCompleted and then removes only this
 * component, leaving the GameObject in place.
 */
using UnityEngine;
using UnityEngine.Events;

public class AnimatorPlayState : MonoBehaviour {

    Animator _anim;
    /// <summary>
    /// The Animator is looked up on first use and cached, so Play works even before Start runs.
    /// </summary>
    Animator anim {
        get {
            if (_anim == null) {
                _anim = GetComponent<Animator>();
            }
            return _anim;
        }
    }

    public string trigger;
    public UnityEvent onCompleted = new UnityEvent();
    // Use this for initialization
    void Start() {

    }

    public void Play()
    {
        anim.SetTrigger(this.trigger);
    }

    public void Completed ()
    {
        onCompleted.Invoke();
        Destroy(this);
    }

    public void Destroy(GameObject gameObject)
    {
        UnityEngine.Object.Destroy(gameObject);
    }

}
