/*
 * Popup that gives truck 1 free while it is unbought: claim buys it, selects it as current and
 * hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class TruckGiftController : MonoBehaviour{
	public Popup popup;



	void Start () {
	}

	public bool isGiftAvailable(){
		if (ShopTruckList.trucks [1].isHadBought ()) {
			return false;
		}
		return true;
	}

	public void claim() {
		ShopTruckList.trucks [1].buy ();
		ShopTruckList.setCurrentTruckID (1);
		popup.hide ();
	}
}
