/*
 * Pairs a heart display with a countdown; MinusLife and Refill change stored lives through
 * PlayLifePref and then redraw every such view in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayLifeViewController : MonoBehaviour{
	public PlayLifeViewHeartController heartView;
	public PlayLifeViewCountdownController countdown;
	
	void Start () {
	}

	public void UpdateView(){
		heartView.UpdateView ();
		countdown.UpdateTime ();
	}

	public void MinusLife(){
		PlayLifePref.minusLife ();


		UpdateViewAll ();
	}
	public void Refill(){
		PlayLifePref.setLife (PlayLifePref.maximumLife);
		UpdateViewAll ();
	}
	public static void UpdateViewAll(){
		foreach (var x in FindObjectsOfType<PlayLifeViewController>()) {
			x.UpdateView ();
		}
	}
}
