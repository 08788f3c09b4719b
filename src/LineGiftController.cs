using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LineGiftController : MonoBehaviour{
	public Popup popup;
	public UnityEvent onGiftClaimed = new UnityEvent();

	void Start () {
	}

	public bool isGiftAvailable(){
		// Returns false only when none of levels 0 to 3 has been passed.
		if ((!GameLevelList.i.levels [0].levelPassed ()) &&
			(!GameLevelList.i.levels [1].levelPassed ()) &&
			(!GameLevelList.i.levels [2].levelPassed ()) &&
			(!GameLevelList.i.levels [3].levelPassed ())) {
			return false;
		}
		if (ShopLineList.lines [1].isHadBought ()) {
			return false;
		}
		return true;
	}

	public void claim() {
		ShopLineList.lines [1].buy ();
		ShopLineList.setCurrentLineID (1);
		onGiftClaimed.Invoke ();
		popup.hide ();
	}
}
