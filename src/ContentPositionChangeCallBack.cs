using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises onChange in LateUpdate whenever the world position differs from the last one seen.
/// </summary>
public class ContentPositionChangeCallBack : MonoBehaviour {
    public UnityEvent onChange = new UnityEvent();
    Vector3 lastPosition;

    void Awake() {
        lastPosition = transform.position;
    }

    void LateUpdate() {
        if (transform.position != lastPosition) {
            lastPosition = transform.position;
            onChange.Invoke();
        }
    }
}
