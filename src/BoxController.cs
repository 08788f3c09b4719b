/*
 * Empty component whose presence marks a box for BoxCollectorController's GetComponentInParent
 * lookup.
 */
using UnityEngine;

public class BoxController : MonoBehaviour
{
	void Start()
	{
	}
}
