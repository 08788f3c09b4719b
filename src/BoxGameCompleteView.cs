/*
 * Switches on the linked data object when this view starts.
 */
using UnityEngine;

public class BoxGameCompleteView : MonoBehaviour {
    public BoxGameCompleteData data;

    void Start() {
        data.gameObject.SetActive(true);
    }
}
