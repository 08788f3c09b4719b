/*
 * Fail panel whose show writes the given description into its Text and activates itself.
 * restartLevel logs a reset event tagged Fail_ plus the one-based level number and reopens the
 * same level.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransportationGameFailController : GameFailPanelInterface
{
	public Text description;

	private Animator _anim;

	private Animator anim
	{
		get
		{
			if (_anim == null)
			{
				_anim = GetComponent<Animator>();
			}

			return _anim;
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	public override void show(string descriptionText)
	{
		description.text = descriptionText;
		gameObject.SetActive(true);
	}

	public void restartLevel()
	{
		FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Reset_Level, "Fail_" + (GamePlayScene.levelInfo.levelID + 1));

		SceneSwitch.openLevel(GamePlayScene.levelInfo.levelID, false);
	}
}
