/*
 * When the scene starts, runs a delayed callback with a 1-second argument that freezes game time
 * and shows the completion view.
 */
using UnityEngine;

public class BoxGameCompleteController : MonoBehaviour {
    public BoxGameCompleteView view;

    void Start() {
        StartCoroutine(FuncGO.delayCoroutine(() => {
            Time.timeScale = 0;
            view.gameObject.SetActive(true);
        }, 1f));
    }
}
