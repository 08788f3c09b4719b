/*
 * Turns left and right hold or release calls into truck commands, with the most recently pressed
 * direction winning.
 */
using System.Collections.Generic;
using UnityEngine;

public class TruckMoveInputController : MonoBehaviour
{
    public TruckController truck;

    List<TruckState> states = new List<TruckState>();

    private void Start()
    {
        truck.idle();
    }

    public void startLeft() {
        // Directions are kept in press order, so releasing one hands control back to any direction
        // still held.
        states.Add(TruckState.Left);
        UpdateState();
    }

    public void stopLeft()
    {
        // Only the first matching entry is removed.
        states.Remove(TruckState.Left);
        UpdateState();
    }

    public void startRight()
    {
        states.Add(TruckState.Right);
        UpdateState();
    }

    public void stopRight()
    {
        states.Remove(TruckState.Right);
        UpdateState();
    }

    private void UpdateState()
    {
        if (states.Count == 0) truck.idle();
        else
        {
            // The last entry decides. For example, hold Left and then Right and the truck calls
            // moveBehind; release Right and it goes back to moveFront.
            TruckState state = states[states.Count-1];
            if (state == TruckState.Left) truck.moveFront();
            else truck.moveBehind();
        }
    }

    private enum TruckState
    {
        Left,
        Right
    }
}
