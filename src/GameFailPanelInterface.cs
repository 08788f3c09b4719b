/*
 * Abstract base for fail panels, each showing the given description text through show.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class GameFailPanelInterface : MonoBehaviour
{
	public abstract void show(string descriptionText);
}
