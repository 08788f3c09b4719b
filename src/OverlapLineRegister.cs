/*
 * Each enabled instance adds one to stopLine, which blocks new drawing touches.
 */
using UnityEngine;

public class OverlapLineRegister : MonoBehaviour
{
    private void OnEnable()
    {
        MultipleLineDrawController.stopLine++;
    }

    private void OnDisable()
    {
        MultipleLineDrawController.stopLine--;
    }
}
