/*
 * Connects the screen's move buttons to the truck on this object, so that pressing a side moves
 * the truck and releasing it goes back to idle.
 */
using UnityEngine;

public class TruckMoveButtonRegister : MonoBehaviour
{
    private void Start()
    {
        MoveButtonController moveButtonController = FindObjectOfType<MoveButtonController>();
        if (moveButtonController != null)
        {
            TruckController truck = GetComponent<TruckController>();
            moveButtonController.onLeftStart.AddListener(() =>
            {
                // The listeners stay on the button controller after this object is destroyed. This
                // check makes them do nothing once this component or the truck is gone.
                if (this == null || truck == null) return;
                // Which method the left button calls depends on the truck's facing: moveFront when
                // the front wheel is not to the left of the rear wheel, otherwise moveBehind. The
                // right button does the opposite.
                if (!truck.frontIsLeft()) truck.moveFront();
                else truck.moveBehind();
            });
            moveButtonController.onLeftStop.AddListener(() =>
            {
                if (this == null || truck == null) return;
                truck.idle();
            });
            moveButtonController.onRightStart.AddListener(() =>
            {
                if (this == null || truck == null) return;
                if (truck.frontIsLeft()) truck.moveFront();
                else truck.moveBehind();
            });
            moveButtonController.onRightStop.AddListener(() =>
            {
                if (this == null || truck == null) return;
                truck.idle();
            });
        }
    }
}
