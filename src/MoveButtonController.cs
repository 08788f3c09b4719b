/*
 * Turns one touch at a time into left and right steering events. Start assigns
 * multiTouchController.registerNewTouch a callback that gives start, drag and end handlers to the
 * first touch while none is active. These handlers map the touch into the two button rects and
 * call touchingLeft, touchingRight or releaseTouch. All three go through SwitchStatus, which fires
 * stop and start events only when the held side changes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MoveButtonController : MultipleTouchBehaviour
{
	private enum TouchStatus { None, Left, Right }

	public Sprite normalSprite;
	public Sprite hoverSprite;

	public RectTransform rightButton;
	public RectTransform leftButton;

	/// <summary>
	/// When true, a touch leaving both buttons releases the held side and ends that touch's
	/// control; when false, the last side stays held until the touch ends.
	/// </summary>
	public bool releaseWhileOut;

	bool touching;

	public UnityEvent onLeftStart;
	public UnityEvent onLeftStop;
	public UnityEvent onRightStart;
	public UnityEvent onRightStop;

	TouchStatus status;

	void Start()
	{
		multiTouchController.registerNewTouch = (touch) => {
			// Touches arriving while another one steers get no handlers and are ignored.
			if (touching) return;
			touching = true;
			// Each touch keeps its own flag, so a finger that was released stays out once another
			// one steers.
			bool active = true;
			touch.onTouchStart = (screenPosition) => {
				if (!active) return;
				Vector3 position = Camera.main.ScreenToWorldPoint(screenPosition);

				// Screen points go to world space and then into each button's local space; when
				// both rects contain the point, right wins.
				bool isRight = rightButton.rect.Contains(rightButton.InverseTransformPoint(position));
				bool isLeft = leftButton.rect.Contains(leftButton.InverseTransformPoint(position));

				if (isRight)
				{
					touchingRight();
				}
				else if (isLeft)
				{
					touchingLeft();
				}
				else if (releaseWhileOut)
				{
					releaseTouch();
					// Clearing active also makes this touch's later callbacks return early.
					touching = active = false;
				}
			};

			touch.onDragging = (screenPosition) => {
				if (!active) return;
				Vector3 position = Camera.main.ScreenToWorldPoint(screenPosition);

				bool isRight = rightButton.rect.Contains(rightButton.InverseTransformPoint(position));
				bool isLeft = leftButton.rect.Contains(leftButton.InverseTransformPoint(position));

				if (isRight)
				{
					touchingRight();
				}
				else if (isLeft)
				{
					touchingLeft();
				}
				else if (releaseWhileOut)
				{
					releaseTouch();
					touching = active = false;
				}
			};

			touch.onTouchEnd = (screenPosition) => {
				if (!active) return;
				releaseTouch();
				touching = active = false;
			};
		};
	}

	protected new void Update()
	{
		base.Update();
	}

	public void touchingLeft()
	{
		SwitchStatus(MoveButtonController.TouchStatus.Left);
	}

	public void touchingRight()
	{
		SwitchStatus(MoveButtonController.TouchStatus.Right);
	}

	public void releaseTouch()
	{
		SwitchStatus(MoveButtonController.TouchStatus.None);
	}

	/// <summary>
	/// Left to Right fires onLeftStop then onRightStart, Left to None fires only onLeftStop, and
	/// repeating the current side fires nothing.
	/// </summary>
	void SwitchStatus(TouchStatus newStatus)
	{
		if (status != newStatus)
		{
			if (status == TouchStatus.Left)
			{
				onLeftStop.Invoke();
			}
			else if (status == TouchStatus.Right)
			{
				onRightStop.Invoke();
			}

			status = newStatus;

			if (status == TouchStatus.Left)
			{
				onLeftStart.Invoke();
			}
			else if (status == TouchStatus.Right)
			{
				onRightStart.Invoke();
			}
		}
	}

	public void setHover(Image image)
	{
		image.sprite = hoverSprite;
	}

	public void setNormal(Image image)
	{
		image.sprite = normalSprite;
	}
}
