/*
 * Shows the stored coin total from CoinPref in a Text, shrinking the font for longer numbers when
 * clampSize is set. Awake and OnEnable show the stored value at once. UpdateUI instead tweens the
 * display from the number currently shown to the stored one. UpdateUIAll runs UpdateUI on every
 * instance that FindObjectsOfType returns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Text.RegularExpressions;

public class CoinViewController : MonoBehaviour{
	public bool clampSize;
	public Text text;
	public UnityEvent onSizeChange = new UnityEvent();
	TweenAction action;

	void Awake () {
		applyView (CoinPref.getCoin ());
	}

	void OnEnable() {
		if (action != null) {
			Destroy (action);
		}
		applyView (CoinPref.getCoin ());
	}

	public void UpdateUI(float delay = 0, float duration = 0.6f) {
		if (action != null) {
			Destroy (action);
		}
		Regex rgx = new Regex("[^a-zA-Z0-9 -]");

		// Group separators are stripped from the shown text before parsing, so "12,345" reads back
		// as 12345 and the tween starts from the visible value.
		int fromValue = FuncStr.parseInt (rgx.Replace(text.text, string.Empty));
		int toValue = CoinPref.getCoin ();
		action = TweenAction.addTweenAction (gameObject, (float value) => {
			applyView (Mathf.RoundToInt(value));
		}, new Vector2 (fromValue, toValue), fromValue >= toValue ? 0 : duration);
	}
	string coinToString(int coin){
		// Totals of 10000 and above get N0 grouping; for example, 12345 shows as 12,345 in an
		// English culture, which affects the length checks below.
		return coin >= 10000 ? string.Format ("{0:N0}", coin) : coin.ToString ();
	}
	void applyView(int coin){
		text.text = coinToString (coin);

		if (clampSize) {
			// Font size follows text length: up to 6 characters use 93, 7 use 79, 8 use 69, and 9
			// or more use 62.
			if (text.text.Length > 9) {
				text.fontSize = 62;
			} else {
				switch (text.text.Length) {
				case 7:text.fontSize = 79;break;
				case 8:text.fontSize = 69;break;
				case 9:text.fontSize = 62;break;
				default: text.fontSize = 93;break;
				}
			}
		}
	}
	public void showShopCoin(){
		ShopCoinController.show (0);
	}
	public static void UpdateUIAll(float delay = 0, float duration = 0.6f){
		foreach (var coinText in FindObjectsOfType<CoinViewController>()) {
			coinText.UpdateUI (delay, duration);
		}
	}
}
