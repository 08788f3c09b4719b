/*
 * Destroys its own game object during Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintButtonReposition : MonoBehaviour {

    // Use this for initialization
    void Start () {
        HintButtonController hintButton = null;
        if (hintButton != null)
        {
            hintButton.transform.position = new Vector3(transform.position.x, hintButton.transform.position.y, hintButton.transform.position.z);
            hintButton.GetComponent<Image>().enabled = true;
        }
        // The whole game object goes, not just this component.
        Destroy(gameObject);
	}
}
