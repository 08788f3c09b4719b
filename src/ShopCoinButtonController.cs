/*
 * Button handler that opens the coin shop at the given tab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopCoinButtonController : MonoBehaviour{
	void Start () {
	}

	public void showShopCoin(int tabID){
		ShopCoinController.show (tabID);
	}
}
