/*
 * Offers a random truck or line gift with no count gate or fixed gift. After a realtime zero
 * delay, the button shows whenever anything in either shop list is unbought. A click logs the
 * event and opens a truck or line popup, chosen from what remains and evenly when both remain. It
 * wires the popup's claim event to refresh the matching updaters in the scene, then hides the
 * button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ThreeStarGiftButtonController : MonoBehaviour {
	public RandomLineGiftController randomLineGift;
	public RandomTruckGiftController randomTruckGift;
	public Transform popupParent;

	void Start() {
		StartCoroutine (FuncGO.delayCoroutineRealtime (()=>{
			activeGiftButton ();
		},0));
	}

	public void activeGiftButton(){
		ShopTruckList.Truck[] truck = ShopTruckList.trucks.Where (_truck => !_truck.isHadBought ()).ToArray ();
		ShopLineList.Line[] line = ShopLineList.lines.Where (_line => !_line.isHadBought ()).ToArray ();
		// Hiding here makes the activeInHierarchy check fail, so the show animation only runs for
		// a button that stays visible.
		if (truck.Length == 0 && line.Length == 0) {
			gameObject.SetActive (false);
		}

		if (gameObject.activeInHierarchy) {
			GetComponent<Animator> ().SetBool ("show", true);
		}
	}

	public void butttonClicked(){
		// The level is logged 1-based, so levelID 0 logs as 1.
		FirebaseLog.Log (FirebaseEventList.Event_Main, "Clicked_Gift_Button", GamePlayScene.levelInfo.levelID + 1);
		// Both refresh actions look up their updaters when the gift is claimed rather than at
		// click time, so objects created in between are included.
		Action lineGiftClaimed = () => {
			var lines = FindObjectsOfType<LineUpdater>();
			foreach(var updater in lines){
				updater.UpdateLine();
			}
		};

		Action truckGiftClaimed = () => {
			var trucks = FindObjectsOfType<TruckUpdater>();
			foreach(var updater in trucks){
				updater.UpdateSkin();
			}
		};


		ShopTruckList.Truck[] truck = ShopTruckList.trucks.Where (_truck => !_truck.isHadBought ()).ToArray ();
		ShopLineList.Line[] line = ShopLineList.lines.Where (_line => !_line.isHadBought ()).ToArray ();
		// No popup opens when both lists are fully bought, but the button still hides at the end.
		if (truck.Length == 0 && line.Length == 0) {

		} else if (truck.Length > 0 && line.Length == 0) {
			var popup = Instantiate (randomTruckGift, popupParent, false);
			popup.onGiftClaimed.AddListener(()=>{
				truckGiftClaimed();
			});
		} else if (truck.Length == 0 && line.Length > 0) {
			var popup = Instantiate (randomLineGift, popupParent, false);
			popup.onGiftClaimed.AddListener(()=>{
				lineGiftClaimed();
			});
		} else {
			// Range(0, 2) on ints returns 0 or 1, an even pick between the truck and line popups.
			int randpopup = UnityEngine.Random.Range (0, 2);
			if (randpopup == 0) {
				var popup = Instantiate (randomTruckGift, popupParent, false);
				popup.onGiftClaimed.AddListener(()=>{
					truckGiftClaimed();
				});
			} else {
				var popup = Instantiate (randomLineGift, popupParent, false);
				popup.onGiftClaimed.AddListener(()=>{
					lineGiftClaimed();
				});
			}
		}




		// The button hides after any click, so each activation opens at most one popup.
		gameObject.SetActive (false);
	}
}
