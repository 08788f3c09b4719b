using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises onChange whenever this RectTransform's size changes.
/// </summary>
public class ContentDimensionChangeCallBack : MonoBehaviour {
    public UnityEvent onChange = new UnityEvent();

    void OnRectTransformDimensionsChange() {
        onChange.Invoke();
    }
}
