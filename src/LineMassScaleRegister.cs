/*
 * Once at Start, multiplies by scale the Rigidbody2D mass of every UILine under the first
 * MultipleLineDrawController found, inactive ones included, then removes itself; scale 2 turns
 * mass 1.5 into 3.
 */
using UnityEngine;

public class LineMassScaleRegister : MonoBehaviour
{
	public float scale = 1;

	void Awake()
	{

	}

	// Use this for initialization
	void Start()
	{
		scaleLine();
	}

	void scaleLine()
	{
		MultipleLineDrawController lineController = FindObjectOfType<MultipleLineDrawController>();

		if (lineController != null)
		{
			foreach (UILine uiLine in lineController.GetComponentsInChildren<UILine>(true))
			{
				Rigidbody2D rb = uiLine.GetComponent<Rigidbody2D>();
				rb.mass *= scale;
			}
		}

		Destroy(this);
	}
}
