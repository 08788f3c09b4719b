/*
 * Starts the game-finish counter when the rocks become collected, and stops it when they are no
 * longer collected.
 */
using UnityEngine;

public class RockCollectorCounter : MonoBehaviour
{
    private RockCollectorController collector;
    private void Start()
    {
        collector = GetComponent<RockCollectorController>();
        collector.onCollectedChanged.AddListener(() =>
        {
            if (collector.isCollected) GameFinishController.i.counterStart();
            else GameFinishController.i.counterStop();
        });
    }
}
