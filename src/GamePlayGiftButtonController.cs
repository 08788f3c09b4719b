/*
 * Offers a gift during play: the fixed line gift when LineGiftController reports it available, or
 * else a random truck or line gift gated by the stored random-gift count. Start defers
 * activeGiftButton through a realtime coroutine, which hides the button when no gift applies and
 * otherwise sets its Animator "show" flag. A click logs the event and opens a popup under
 * popupParent. It adds a claim listener that refreshes every LineUpdater or TruckUpdater in the
 * scene, then hides the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class GamePlayGiftButtonController : MonoBehaviour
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
		// The count gate below applies only when the fixed line gift is unavailable.
		if (!lineGift.isGiftAvailable ()) {
			// counting gift
			ShopTruckList.Truck[] truck = ShopTruckList.trucks.Where (_truck => !_truck.isHadBought ()).ToArray ();
			ShopLineList.Line[] line = ShopLineList.lines.Where (_line => !_line.isHadBought ()).ToArray ();
			// A count above 5 enables the random gift and resets the stored count to 0; the button
			// stays only if a truck or line is still unbought.
			if (RandomGiftPref.getRandomGiftCount () > 5) {
				RandomGiftPref.addRandomGiftCount (- RandomGiftPref.getRandomGiftCount ());
				if (truck.Length == 0 && line.Length == 0) {
					gameObject.SetActive (false);
				}
			} else {
				gameObject.SetActive (false);
			}
		}

		if (gameObject.activeInHierarchy) {
			GetComponent<Animator> ().SetBool ("show", true);
		}
	}

	public void butttonClicked(){
		// The level is logged 1-based, so levelID 0 logs as 1.
		FirebaseLog.Log (FirebaseEventList.Event_Main, "Clicked_Gift_Button", GamePlayScene.levelInfo.levelID + 1);
		// Updaters are looked up when the gift is claimed, not at click time, so objects created
		// meanwhile are refreshed too.
		Action lineGiftClaimed = () => {
			var lines = FindObjectsOfType<LineUpdater>();
			foreach(var line in lines){
				line.UpdateLine();
			}
		};

		Action truckGiftClaimed = () => {
			var trucks = FindObjectsOfType<TruckUpdater>();
			foreach(var truck in trucks){
				truck.UpdateSkin();
			}
		};


		// The fixed line gift takes priority over either random gift.
		if (lineGift.isGiftAvailable ()) {
			var popup = Instantiate (lineGift, popupParent, false);
			popup.onGiftClaimed.AddListener(()=>{
				lineGiftClaimed();
			});
		} else {
			ShopTruckList.Truck[] truck = ShopTruckList.trucks.Where (_truck => !_truck.isHadBought ()).ToArray ();
			ShopLineList.Line[] line = ShopLineList.lines.Where (_line => !_line.isHadBought ()).ToArray ();
			// When nothing is left unbought, no popup opens; the button still hides below.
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
				// Range(0, 2) yields 0 or 1, giving an even split when both trucks and lines
				// remain.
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
		}

		// The button hides after any click, so each activation opens at most one popup.
		gameObject.SetActive (false);
	}
}
