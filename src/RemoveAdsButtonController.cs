/*
 * Remove-ads button that destroys itself when ads are already removed, checked on Awake and on
 * click. Otherwise a click starts the IAP purchase, and a successful result destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsButtonController : MonoBehaviour{
	void Awake () {
		UpdateUI ();
	}

	public void UpdateUI(){
		if (RemoveAdsPref.isAdsRemoved ()) {
			Destroy (gameObject);
		}
	}

	public void ButtonClicked(){
		if (RemoveAdsPref.isAdsRemoved ()) {
			Destroy (gameObject);
		} else {
			string id = "removeads";
			IAP.buy (id, (bool success) => {
				if (success) {
					Destroy (gameObject);
				}
			});
		}
	}
}
