/*
 * Deactivates the scene's MoveButtonController object on Awake if runAtAwake is set, or when
 * hideMoveButton is called, then removes itself.
 */
using UnityEngine;

public class MoveButtonHide : MonoBehaviour
{
	public bool runAtAwake = true;

	private void Awake()
	{
		if (runAtAwake)
		{
			hideMoveButton();
		}
	}

	public void hideMoveButton()
	{
		MoveButtonController moveButtonController = FindObjectOfType<MoveButtonController>();
		if (moveButtonController != null)
		{
			moveButtonController.gameObject.SetActive(false);
		}

		Destroy(this);
	}
}
