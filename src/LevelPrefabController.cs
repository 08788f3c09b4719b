using UnityEngine;

public class LevelPrefabController : MonoBehaviour {

    public float solveTime;
    public int solveLines;

    // Use this for initialization
    void Start () {
		
	}
}
