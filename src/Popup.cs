using UnityEngine;

public class Popup : MonoBehaviour {

    /// <summary>
    /// Activates the popup and draws it above its siblings.
    /// </summary>
    public void show() {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    public void hide() {
        gameObject.SetActive(false);
    }
}
