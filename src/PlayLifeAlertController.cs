/*
 * Shows a popup and runs the stored callback once on OK, then resets it to a no-op and hides.
 */
using UnityEngine;

public class PlayLifeAlertController : MonoBehaviour {
	public Popup popup;

	private System.Action onOKButton = () => { };

	void Start () {
	}

	public void Show (System.Action onOKButton) {
		this.onOKButton = onOKButton;
		popup.show();
	}

	public void OKButton () {
		onOKButton();
		onOKButton = () => { };
		popup.hide();
	}
}
