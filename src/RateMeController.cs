/*
 * Handles a rating popup whose rate, later and never buttons each hide it and raise their own
 * UnityEvent. The rated state is kept as the mere presence of a PlayerPrefs key, set by both rate
 * and never. A separate stored counter can be read and incremented through the static methods.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RateMeController : MonoBehaviour{
	[NonSerialized]
	public Popup popup;

	public UnityEvent OnRate = new UnityEvent();
	public UnityEvent OnLater;
	public UnityEvent OnNever;

	static string rateMeKey = "rate me";
	static string rateMeCountKey = "rate me count";
	static int rateMeClamp = 14;
	static int coinForRate = 0;
	/// <summary>
	/// Shared guard for all three buttons, so only the first press on this popup acts.
	/// </summary>
	bool ButtonClicked;

	void Awake () {
		popup = GetComponent<Popup> ();
	}

	void Start () {
		
	}

	public void rate() {
		if (ButtonClicked) {
			return;
		}
		ButtonClicked = true;
		popup.hide ();

		// The store request and coin reward happen only while the game is not yet rated; with
		// coinForRate at 0, the added coins are 0.
		if (!isRated ()) {
			GlobalFunction.rateGame ();
			setRated ();

			CoinPref.addCoin (coinForRate);
			CoinViewController.UpdateUIAll ();
		}
		OnRate.Invoke ();
	}

	public void later() {
		if (ButtonClicked) {
			return;
		}
		ButtonClicked = true;
		popup.hide ();
		OnLater.Invoke ();
	}

	public void never() {
		if (ButtonClicked) {
			return;
		}
		ButtonClicked = true;
		setRated ();
		popup.hide ();
		OnNever.Invoke ();
	}

	/// <summary>
	/// Calls onFinish straight away without showing a popup.
	/// </summary>
	public static void showRateMe(Action onFinish){
		onFinish.Invoke ();
	}

	public static bool isRated(){
		// Only the key's presence counts; its stored value is never read.
		return PlayerPrefs.HasKey (rateMeKey);
	}
	public static void setRated(){
		PlayerPrefs.SetString (rateMeKey, "rated");
		PlayerPrefs.Save ();
	}
	public static int getRateMeCount(){
		return PlayerPrefs.GetInt(rateMeCountKey, 0);
	}
	public static void addRateMeCount(int add){
		PlayerPrefs.SetInt(rateMeCountKey, getRateMeCount() + add);
		PlayerPrefs.Save ();
	}

}
