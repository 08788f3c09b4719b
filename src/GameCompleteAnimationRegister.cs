/*
 * At Start, relays GameFinishController.i's onGameCompleted to this object's own onGameCompleted
 * UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameCompleteAnimationRegister : MonoBehaviour
{
	public UnityEvent onGameCompleted;

	private void Start()
	{
		GameFinishController.i.onGameCompleted.AddListener(() =>
		{
			onGameCompleted.Invoke();
		});
	}
}
