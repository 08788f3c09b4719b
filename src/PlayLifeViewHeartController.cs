/*
 * Fills one heart image to show lives. It tweens the fill in real time from the current share of
 * lives to full, over the time needed to refill them all. When the tween ends, it redraws with
 * callback set, so onLifeFilled fires once the stored lives read as full.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlayLifeViewHeartController : MonoBehaviour{
	public Image heartTopImage;
	public UnityEvent onLifeFilled = new UnityEvent();
	/// <summary>
	/// Left,Middle,Right
	/// </summary>
	public Vector3 heartTopImageSpace;
	TweenAction countdownAction;
	void Start () {
	}

	void OnEnable() {
		UpdateView ();
	}

	public void UpdateView(bool callback = false){
		if (countdownAction != null) {
			Destroy (countdownAction);
		}

		float life = PlayLifePref.getLife ();
		if (life == PlayLifePref.maximumLife) {
			setValue (1);
			if (callback) {
				onLifeFilled.Invoke ();
			}
		} else if (life == 0) {
			setValue (0);
		} else {
			// Example: 3.5 of 5 lives needs (5 - 3.5) * 1200 = 1800 seconds and starts the fill
			// value at 0.7.
			float time = (PlayLifePref.maximumLife - life) * PlayLifePref.lifeFillTime;
			float currentValue = life / PlayLifePref.maximumLife;
			countdownAction = TweenAction.addTweenAction (gameObject, (float value) => {
				setValue (value);
			}, new Vector2 (currentValue, 1), time).ignoreTimeScale(true);
			countdownAction.onFinish = () => {
				UpdateView (true);
			};
		}
	}
	void setValue(float value){
		// Width of one heart segment after the left margin (x), right margin (z) and the gaps
		// between hearts (y).
		float singleSpace = 1 - (heartTopImageSpace.x + heartTopImageSpace.z + heartTopImageSpace.y * (PlayLifePref.maximumLife - 1));
		singleSpace /= PlayLifePref.maximumLife;

		float subValue = value / (1f / PlayLifePref.maximumLife);
		// Example with x 0.1, y 0.05, z 0.1 and 5 lives: each segment is 0.12, and value 0.5 gives
		// subValue 2.5 and fill 0.1 + 0.1 + 0.3 = 0.5.
		heartTopImage.fillAmount = heartTopImageSpace.x + heartTopImageSpace.y * Mathf.FloorToInt (subValue) + singleSpace * subValue;
	}
}
