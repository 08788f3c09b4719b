/*
 * Every 0.3 s it checks its PolygonCollider2D's bounds against two heights. Once the shape lies
 * wholly more than 1.5 screen heights below the bottom edge, or wholly above 2.5 screen heights up
 * from it, it deactivates the object and removes this component.
 */
using UnityEngine;

public class LineFalloutDestroyer : MonoBehaviour
{
	Collider2D _collider;
	Collider2D collider
	{
		get
		{
			if (_collider == null)
			{
				_collider = GetComponent<PolygonCollider2D>();
			}
			return _collider;
		}
	}
	
	// Use this for initialization
	void Start()
	{
		InvokeRepeating("UpdateStatus", 0.3f, 0.3f);
	}

	void UpdateStatus()
	{
		var coll = collider;
		if (coll == null) return;

		if (coll.bounds.max.y < Camera.main.ScreenToWorldPoint(new Vector2(0, -1.5f * Screen.height)).y)
		{
			gameObject.SetActive(false);
			Destroy(this);
		}
		else if (coll.bounds.min.y > Camera.main.ScreenToWorldPoint(new Vector2(0, 2.5f * Screen.height)).y)
		{
			gameObject.SetActive(false);
			Destroy(this);
		}
	}
}
