using UnityEngine;

/// <summary>
/// Component placed on the coin prefabs that the collect animation instantiates.
/// </summary>
public class CoinCollectItemController : MonoBehaviour {

	// Start is called before the first frame update
	void Start () {

	}
}
