/*
 * Fires onTruckMoved once, the first time either the left or the right move button starts. It also
 * offers instance methods that hide or destroy an object.
 */
using UnityEngine;

public class HintCloseOnTruckMove : MonoBehaviour {

    public UnityEngine.Events.UnityEvent onTruckMoved = new UnityEngine.Events.UnityEvent();
    // Use this for initialization
    void Start () {
        MoveButtonController moveButtonController = FindObjectOfType<MoveButtonController>();
        if (moveButtonController != null)
        {
            // This captured local is shared by both listeners, so the two buttons together fire
            // the event only once.
            bool invoked = false;
            moveButtonController.onLeftStart.AddListener(() =>
            {
                // Unity's null check skips the listener once this component has been destroyed,
                // because the button controller still holds the listener.
                if (this == null) return;
                if (!invoked)
                {
                    onTruckMoved.Invoke();
                    invoked = true;
                }
            });
            moveButtonController.onRightStart.AddListener(() =>
            {
                if (this == null) return;
                if (!invoked)
                {
                    onTruckMoved.Invoke();
                    invoked = true;
                }
            });
        }
    }

    public void hide(GameObject gameObject)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Declaring this method hides the inherited static Destroy inside this class, and the method
    /// forwards to Object.Destroy.
    /// </summary>
    public void Destroy(Object obj)
    {
        Object.Destroy(obj);
    }
}
