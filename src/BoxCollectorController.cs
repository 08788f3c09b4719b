/*
 * Watches a trigger area for boxes lying wholly inside it. It starts GameFinishController.i's
 * counter when the first such box appears and stops it when none remain. Start adds a
 * TriggerCallback2D to the trigger and routes its enter, stay and exit events into one shared
 * list, which Update polls each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxCollectorController : MonoBehaviour
{
	public Transform trigger;
	/// <summary>
	/// Each BoxController appears at most once; enter and stay add it only while its bounds fit
	/// fully in the trigger's, and drop it when it pokes out.
	/// </summary>
	List<BoxController> boxs = new List<BoxController>();
	Collider2D triggerCollider;

	[System.NonSerialized]
	public bool isCollected;

	// Use this for initialization
	void Start()
	{
		triggerCollider = trigger.GetComponent<Collider2D>();
		TriggerCallback2D triggerCallback = trigger.gameObject.AddComponent<TriggerCallback2D>();

		var UpdateBoxsValue = new System.Action<Collider2D>((coll) =>
		{
			BoxController boxController = coll.GetComponentInParent<BoxController>();

			if (boxController != null)
			{
				if (isInside(coll, triggerCollider))
				{
					if (!boxs.Contains(boxController))
					{
						boxs.Add(boxController);
					}
				}
				else
				{
					boxs.Remove(boxController);
				}
			}
		});

		triggerCallback.onTriggerEnter.AddListener((obj, collision) =>
		{
			UpdateBoxsValue(collision);
		});

		triggerCallback.onTriggerStay.AddListener((obj, collision) =>
		{
			UpdateBoxsValue(collision);
		});

		triggerCallback.onTriggerExit.AddListener((obj, collision) =>
		{
			boxs.Remove(collision.GetComponentInParent<BoxController>());
		});
	}

	// Update is called once per frame
	void Update()
	{
		UpdateValue();
	}

	void UpdateValue()
	{
		bool isCollected = isCollectedBox();
		// Comparing against the field makes counterStart and counterStop fire once per change, not
		// every frame.
		if (isCollected != this.isCollected)
		{
			this.isCollected = isCollected;

			if (this.isCollected)
			{
				GameFinishController.i.counterStart();
			}
			else
			{
				GameFinishController.i.counterStop();
			}
		}
	}

	bool isCollectedBox()
	{
		return boxs.Count > 0;
	}

	/// <summary>
	/// Tests four corners of coll's bounds; with a container spanning x and y 0 to 10, a box from 9
	/// to 11 fails at its max corner.
	/// </summary>
	bool isInside(Collider2D coll, Collider2D container)
	{
		return container.bounds.Contains(coll.bounds.min)
			&& container.bounds.Contains(coll.bounds.max)
			&& container.bounds.Contains(new Vector3(coll.bounds.min.x, coll.bounds.max.y, coll.bounds.max.z))
			&& container.bounds.Contains(new Vector3(coll.bounds.max.x, coll.bounds.min.y, coll.bounds.max.z))
			;
	}
}
