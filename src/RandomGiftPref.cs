/*
 * Keeps a running count under one PlayerPrefs key; adding a negative amount lowers it, and every
 * change is saved at once.
 */
using UnityEngine;

public static class RandomGiftPref{
	static string randomGiftKey = "randomgift";
	public static int getRandomGiftCount(){
		return PlayerPrefs.GetInt(randomGiftKey, 0);
	}
	public static void addRandomGiftCount(int add){
		PlayerPrefs.SetInt(randomGiftKey, getRandomGiftCount () + add);
		PlayerPrefs.Save ();
	}

}
