/*
 * Spawns items that fly from one point to another, splashing outward and scaling on the way, each
 * destroyed when its tween ends. The Animate overloads fill in the inspector count and endpoints,
 * then schedule one AnimateCollect per item, the first at once and the rest at random delays
 * within GenerateDuration.
 */
using UnityEngine;

public class CoinCollectAnimationController : MonoBehaviour {
	public int ItemCount;
	public Transform from;
	public Transform to;

	public float MaxRadius;
	public float GenerateDuration;
	public float MoveDuration;

	public AnimationCurve MoveCurve;
	public AnimationCurve SplashCurve;

	public Vector2 ScaleRange;
	public AnimationCurve ScaleCurve;

	public CoinCollectItemController[] Prefabs;

	// Start is called before the first frame update
	void Start () {

	}

	public void Animate () {
		Animate(ItemCount);
	}

	public void Animate (int ItemCount) {
		Animate(ItemCount, from.transform.position, to.transform.position, this.transform);
	}

	public void Animate (int ItemCount, Vector3 from, Vector3 to, Transform parent) {
		for(int a = 0; a < ItemCount; a ++) {
			StartCoroutine(FuncGO.delayCoroutine(() => {
				// Prefab and angle are picked when the delay fires; radius scales with this
				// object's world x scale.
				AnimateCollect(Prefabs[Random.Range(0, Prefabs.Length)], from, to, MaxRadius * this.transform.lossyScale.x, Random.Range(0f, 360f), MoveDuration, MoveCurve, SplashCurve, ScaleRange, ScaleCurve, parent);
			}, a == 0 ? 0 : Random.Range(0, GenerateDuration)));
		}
	}

	public CoinCollectItemController AnimateCollect (CoinCollectItemController Prefab, Vector3 from, Vector3 to, float MaxRadius, float SplashAngle, float Duration, AnimationCurve MoveCurve, AnimationCurve SplashCurve, Vector2 ScaleRange, AnimationCurve ScaleCurve, Transform parent) {
		var Item = Instantiate(Prefab, parent, false);
		var action = TweenAction.addTweenAction(Item.gameObject, (value) => {

			// Unclamped, so a MoveCurve past 0 or 1 overshoots the endpoints.
			var p1 = Vector3.LerpUnclamped(from, to, MoveCurve.Evaluate(value));
			var v = SplashCurve.Evaluate(value) * MaxRadius;
				
			var p2 = Quaternion.Euler(0, SplashAngle, 0) * new Vector3(v, 0, 0);

			var vec = to - from;
					
			// Turning Y onto the flight direction sets the XZ splash circle perpendicular to the
			// path; a SplashCurve value of 0 keeps the item on the line.
			var rot = Quaternion.FromToRotation(new Vector3(0, 1, 0), vec);
			var p3 = rot * p2;

			var pos = p1 + p3;

			var scale = Mathf.Lerp(ScaleRange.x, ScaleRange.y, ScaleCurve.Evaluate(value));
			Item.transform.localScale = new Vector3(scale, scale, scale);

			Item.transform.position = pos;
		}, new Vector2(0, 1), Duration);

		action.onFinish += () =>  {
			Destroy(Item.gameObject);
		};

		return Item;
	}
}
