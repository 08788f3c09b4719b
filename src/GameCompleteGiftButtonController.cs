/*
 * Runs a gift button that opens either the fixed line gift or a random truck or line gift under
 * popupParent. Start defers activeGiftButton through FuncGO's realtime coroutine. activeGiftButton
 * hides the button unless a gift can be given and otherwise sets the Animator's "show" flag. A
 * click picks the popup from what is still unbought and then hides the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class GameCompleteGiftButtonController : MonoBehaviour
{
	public LineGiftController lineGift;
	public RandomLineGiftController randomLineGift;
	public RandomTruckGiftController randomTruckGift;
	public Transform popupParent;

	void Start() {
		StartCoroutine (FuncGO.delayCoroutineRealtime (()=>{
			activeGiftButton ();
		},0));
	}

	public void activeGiftButton(){
		if (!lineGift.isGiftAvailable ()) {
			// counting gift
			ShopTruckList.Truck[] truck = ShopTruckList.trucks.Where (_truck => !_truck.isHadBought ()).ToArray ();
			ShopLineList.Line[] line = ShopLineList.lines.Where (_line => !_line.isHadBought ()).ToArray ();
			// When the fixed gift is unavailable, the random gift needs a stored count above 5;
			// taking it resets the count even if nothing is left unbought.
			if (RandomGiftPref.getRandomGiftCount () > 5) {
				// Adding the negative of the current count stores 0.
				RandomGiftPref.addRandomGiftCount (- RandomGiftPref.getRandomGiftCount ());
				if (truck.Length == 0 && line.Length == 0) {
					gameObject.SetActive (false);
				}
			} else {
				gameObject.SetActive (false);
			}
		}

		// activeInHierarchy is false once the button was hidden above, so the animation only
		// starts for a visible button.
		if (gameObject.activeInHierarchy) {
			GetComponent<Animator> ().SetBool ("show", true);
		}
	}

	public void butttonClicked(){
		if (lineGift.isGiftAvailable ()) {
			Instantiate (lineGift, popupParent, false);
		} else {
			ShopTruckList.Truck[] truck = ShopTruckList.trucks.Where (_truck => !_truck.isHadBought ()).ToArray ();
			ShopLineList.Line[] line = ShopLineList.lines.Where (_line => !_line.isHadBought ()).ToArray ();
			// When everything is bought, no popup opens, but the button is still hidden below.
			if (truck.Length == 0 && line.Length == 0) {
				
			} else if (truck.Length > 0 && line.Length == 0) {
				Instantiate (randomTruckGift, popupParent, false);
			} else if (truck.Length == 0 && line.Length > 0) {
				Instantiate (randomLineGift, popupParent, false);
			} else {
				// Integer Range(0, 2) returns 0 or 1, an even pick between the truck and line
				// popups.
				int randpopup = UnityEngine.Random.Range (0, 2);
				if (randpopup == 0) {
					Instantiate (randomTruckGift, popupParent, false);
				} else {
					Instantiate (randomLineGift, popupParent, false);
				}
			}
		}

		gameObject.SetActive (false);
	}
}
