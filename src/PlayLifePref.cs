/*
 * Stores lives as one timestamp rather than a count. The saved time is when the count would have
 * been zero. The current count is elapsed seconds divided by lifeFillTime, clamped to 0 through
 * maximumLife. setLife works backwards from a count to that timestamp, so lives keep refilling
 * while the app is closed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class PlayLifePref{
	static string playLifeKey = "Life";
	public static int maximumLife = 5;
	/// <summary>
	/// Seconds per life: 20 * 60 = 1200, so an empty bar of 5 refills in 6000 seconds.
	/// </summary>
	public static float lifeFillTime = 20 * 60;

	public class PlayLifeInfo{
		public float leftTime;
		public int numberOfLife;
	}

	public static float getLife(){
		if (!StartMenuController.UsePlayLife) {
			// With play lives disabled, lives always read as full.
			return maximumLife;
		}

		return (float)getLifeDouble ();
	}
	static double getLifeDouble(){
		// Ticks are 100 ns units, so dividing by 1e7 gives seconds.
		double now = DateTime.UtcNow.Ticks / 1e7;
		double lastFillTime = getLastTime ();
		double passedTime = now - lastFillTime;
		// Example: a saved time 1800 seconds ago gives 1800 / 1200 = 1.5 lives; the fraction
		// drives the countdown and heart fill.
		double result = passedTime / lifeFillTime;

		if (result < 0) {
			return 0;
		}
		if (result > maximumLife) {
			return maximumLife;
		}
		return result;
	}
	public static void setLife(double numberOfLife){
		double now = DateTime.UtcNow.Ticks / 1e7;
		double lastFillTime = now - numberOfLife * lifeFillTime;
		setLastTime (lastFillTime);
	}
	public static void minusLife(){
		// Works from the clamped value, so at a full 5 a loss stores exactly 4 and refilling
		// restarts from there.
		setLife (getLifeDouble () - 1);
	}
	static double getLastTime(){
		var str = PlayerPrefs.GetString (playLifeKey, string.Empty);
		double result = 0;
		// A missing or unparsable value leaves 0, a time far in the past, so lives read as full.
		double.TryParse (str, out result);
		return result;
	}
	static void setLastTime(double time){
		PlayerPrefs.SetString (playLifeKey, time.ToString ());
		PlayerPrefs.Save ();
	}
}
