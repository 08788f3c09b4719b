/*
 * Popup for refilling play lives to maximum with coins or an in-app purchase, running the caller's
 * success callback once and resetting it.
 */
using UnityEngine;

public class RefillLifeAlertController : MonoBehaviour {
	public Popup popup;
	public Transform content;
	public Transform content_full;
	private System.Action onSuccess = () => { };

	void Start () {
	}

	void OnEnable () {
		UpdateContent();
	}

	public void show (System.Action onSuccess) {
		this.onSuccess = onSuccess;
		popup.show();
	}

	public void UpdateContent () {
		var life = PlayLifePref.getLife();
		// At maximum life the buy content is hidden and the full-content view shown.
		if(life == PlayLifePref.maximumLife) {
			content.gameObject.SetActive(false);
			content_full.gameObject.SetActive(true);
		}
	}

	public void buyCoin () {
		var price = 5000;
		// Costs 5000 coins; with fewer, the coin shop opens and nothing is spent.
		if(CoinPref.getCoin() >= price) {
			
			CoinPref.addCoin(-price);

			PlayLifePref.setLife(PlayLifePref.maximumLife);

			UpdateContent();

			onSuccess();
			onSuccess = () => { };
			PlayLifeViewController.UpdateViewAll();

			FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "Success_Refill_Life");
		} else {
			ShopCoinController.show(0);

			FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "Fail_Refill_Life");
		}
	}

	public void buyPurchase () {
		IAP.buy("refilllive", (success) => {
			if(success) {
				PlayLifePref.setLife(PlayLifePref.maximumLife);
				
				UpdateContent();

				onSuccess();
				onSuccess = () => { };
				PlayLifeViewController.UpdateViewAll();
			}
			
		});
	}

	public void OKButton () {
		popup.hide();
		// Closing runs any pending callback too, then clears it so it cannot fire again.
		onSuccess();
		onSuccess = () => { };
	}
}
