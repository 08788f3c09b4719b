/*
 * Writes levelID plus one into a UI Text at Start, so levelID 0 displays as 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayTitleController : MonoBehaviour
{
	public Text text;

	// Use this for initialization
	void Start()
	{
		text.text = (GamePlayScene.levelInfo.levelID + 1).ToString();
	}
}
