/*
 * Pauses gameplay while the settings panel is active and offers share, home and replay actions.
 * Home and replay go through GamePlayController only once, guarded by exitGame; after play has
 * started they may first ask for confirmation through the play-life alert, and replay with no
 * lives left opens the refill alert instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameplaySettingController : MonoBehaviour {
	public Text title;
	public PlayLifeAlertController playLifeAlert;
	public RefillLifeAlertController refillLifeAlert;
	private bool exitGame = false;

	void Start () {
		// Shows a 1-based level number, so levelID 0 displays LEVEL 1.
		title.text = "LEVEL " + (GamePlayScene.levelInfo.levelID + 1);
	}

	void OnEnable () {
		// Freezing timeScale pauses the game while this panel is shown; disabling restores normal
		// speed.
		Time.timeScale = 0;
	}

	void OnDisable () {
		Time.timeScale = 1;
	}

	public void ShareButton () {
		StartCoroutine(shareCoroutine());
	}

	System.Collections.IEnumerator shareCoroutine () {
		GetComponent<CanvasGroup>().alpha = 0;

		// Waits until the frame with the panel hidden has rendered before updating the share image
		// and restoring the panel.
		yield return new WaitForEndOfFrame();

		GlobalFunction.UpdateShareImage();

		GetComponent<CanvasGroup>().alpha = 1;

		GlobalFunction.shareImage();
	}

	public void removeSpecialPackage () {
	}

	public void HomeButton () {
		var gameHasPlayed = GamePlayController.i.gameHasPlayed;
		if(gameHasPlayed == false) {
			// exitGame keeps repeated taps from calling backButton twice.
			if(exitGame == false) {
				exitGame = true;
				GamePlayController.i.backButton();
			}
		} else {
			var life = PlayLifePref.getLife();
			if(life >= 1) {
				if(StartMenuController.UsePlayLife) {
					playLifeAlert.Show(() =>  {
						if(exitGame == false) {
							exitGame = true;
							GamePlayController.i.backButton();
						}
					});
				} else {
					if(exitGame == false) {
						exitGame = true;
						GamePlayController.i.backButton();
					}
				}
			} else {
				if(exitGame == false) {
					exitGame = true;
					GamePlayController.i.backButton();
				}
			}
		}
	}

	public void ReplayButton () {
		var gameHasPlayed = GamePlayController.i.gameHasPlayed;
		if(gameHasPlayed == false) {
			if(exitGame == false) {
				exitGame = true;
				GamePlayController.i.reloadCurrentLevelMinusLife();
			}
		} else {
			var life = PlayLifePref.getLife();
			if(life >= 1) {
				if(StartMenuController.UsePlayLife) {
					playLifeAlert.Show(() =>  {
						if(exitGame == false) {
							exitGame = true;
							GamePlayController.i.reloadCurrentLevelMinusLife();
						}
					});
				} else {
					if(exitGame == false) {
						exitGame = true;
						GamePlayController.i.reloadCurrentLevelMinusLife();
					}
				}
			} else {
				refillLifeAlert.show(() => { });
			}
		}
	}
}
