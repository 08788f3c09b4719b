/*
 * Popup whose claim calls makePreUseNextLevel on shop line randomID, notifies listeners and hides;
 * Start fixes randomID to 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RandomLineGiftController : MonoBehaviour{
	public Popup popup;
	public int randomID;
	public UnityEvent onGiftClaimed = new UnityEvent();

	void Start () {
		randomID = 2;
	}

	public void claim() {
		ShopLineList.lines [randomID].makePreUseNextLevel ();
		onGiftClaimed.Invoke ();
		popup.hide ();
	}
}
