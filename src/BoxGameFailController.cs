using UnityEngine;

/// <summary>
/// Box-mode fail panel; show does nothing here.
/// </summary>
public class BoxGameFailController : GameFailPanelInterface
{
	public override void show(string descriptionText)
	{
	}

	// Use this for initialization
	void Start()
	{

	}
}
