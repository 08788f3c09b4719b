using UnityEngine;

/// <summary>
/// Defines no behaviour of its own; Start and Update are empty.
/// </summary>
public class GameplayExitPopupController : MonoBehaviour {

	// Start is called before the first frame update
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}
}
