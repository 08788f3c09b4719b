/*
 * Caches the remove-ads flag after the first PlayerPrefs read; setting it saves the flag and
 * destroys every remove-ads button found.
 */
using UnityEngine;
using System;

public static class RemoveAdsPref{
	/// <summary>
	/// 0 means not yet loaded, 1 means removed, and 2 means not removed.
	/// </summary>
	static int isadsremoved;
	static string removeadKey = "removeads";
	public static bool isAdsRemoved(){
		if (isadsremoved == 0) {
			isadsremoved = PlayerPrefs.GetInt (removeadKey, 0) == 1234 ? 1:2;
		}
		return isadsremoved == 1;
	}
	public static void setAdsRemoved(){
		isadsremoved = 1;
		PlayerPrefs.SetInt (removeadKey, 1234);
		PlayerPrefs.Save ();

		foreach (var x in UnityEngine.Object.FindObjectsOfType<RemoveAdsButtonController>()) {
			UnityEngine.Object.Destroy (x.gameObject);
		}
	}
}
