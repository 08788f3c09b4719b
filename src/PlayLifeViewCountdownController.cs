/*
 * Shows the time until the next life, or fixed strings when lives are full or empty. The countdown
 * is a realtime tween from the remaining seconds down to 0. When it finishes, it calls UpdateTime
 * again to start the next life's countdown or show a fixed string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayLifeViewCountdownController : MonoBehaviour{
	public string timeCountString;
	public string maximumLifeString;
	public string noLifeString;
	public Text timeCount;
	TweenAction countdownAction;
	void Start () {
	}

	void OnEnable() {
		UpdateTime ();
	}

	public void UpdateTime(){
		if (countdownAction != null) {
			Destroy (countdownAction);
		}

		float life = PlayLifePref.getLife ();
		if (life == PlayLifePref.maximumLife) {
			timeCount.text = maximumLifeString;
		} else if (life == 0) {
			timeCount.text = noLifeString;
		} else {
			// Time left in the current life: 2.25 lives gives 0.75 * 1200 = 900 seconds, shown as
			// 15:00.
			float currentValue = 1 - (life % 1);
			float currentTime = currentValue * PlayLifePref.lifeFillTime;

			countdownAction = TweenAction.addTweenAction (gameObject, (float value) => {
				var str = string.Format (timeCountString, secondsToString (value));
				// The text is only reassigned when the formatted string changes, at most once per
				// second.
				if (!timeCount.text.Equals (str)) {
					timeCount.text = str;
				}
			}, new Vector2 (currentTime, 0), currentTime).ignoreTimeScale(true);
			countdownAction.onFinish = () => {
				UpdateTime ();
			};
		}
	}

	/// <summary>
	/// Shows only minutes and seconds, so any whole hours in the time are dropped.
	/// </summary>
	public static string secondsToString(float time){
		TimeSpan t = TimeSpan.FromSeconds(time);
		return string.Format ("{0:D2}:{1:D2}", 
			t.Minutes, 
			t.Seconds);
	}
}
