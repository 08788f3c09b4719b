/*
 * Sets the rock collector on the same object to need every rock in the level, including rocks on
 * inactive objects, and logs that count.
 */
using UnityEngine;

public class CollectableRockAllRegister : MonoBehaviour {

    private void Start()
    {
        RockCollectorController rockCollector = GetComponent<RockCollectorController>();
        RockController[] rocks = GetComponentInParent<LevelPrefabController>().GetComponentsInChildren<RockController>(true);
        rockCollector.minimumRocksNumber = rocks.Length;
        Debug.Log(rockCollector.minimumRocksNumber);
	}
}
