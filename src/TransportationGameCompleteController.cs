/*
 * Drives the level-complete panel. Start scores the finished level into three stars, rewards coins
 * by how often the level has been passed, and saves the results. It also schedules the star
 * display, a coin UI refresh and an ad. The nextLevel, replay and levelMenu buttons share one
 * guard so only the first click acts; each then animates the coins and leaves after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TransportationGameCompleteController : MonoBehaviour
{
	public Transform nextLevelButton;
	public TransportationGameCompleteStarController solveStar;
	public TransportationGameCompleteStarController timeStar;
	public TransportationGameCompleteStarController lineStar;

	public Transform achievementGroup;
	public GameCompleteAchievementController solved;
	public GameCompleteAchievementController time;
	public GameCompleteAchievementController line;

	public Transform coinGroup;
	public TransportationGameCompleteCoinItemController coin_solved;
	public TransportationGameCompleteCoinItemController coin_time;
	public TransportationGameCompleteCoinItemController coin_line;
	public Text coin_solved_text;
	public Text coin_time_text;
	public Text coin_line_text;

	public Image screenShootImage;

	public ThreeStarGiftButtonController ThreeStarGift;
	public CoinCollectAnimationController CoinCollectAnimation;

	private Texture2D screenShoot;

	/// <summary>
	/// Shop selections read in Start before both are set to -1; replay puts back only values that
	/// are zero or more.
	/// </summary>
	private int oldLinePreuse;
	private int oldTruckPreuse;

	private int addCoin;

	private bool ButtonClicked = false;

	static int solvedCoin = 20;
	static int timeCoin = 20;
	static int lineCoin = 20;
	/// <summary>
	/// Coins by prior pass count: 50 on the first completion, 20 on the second, 5 on the third and
	/// 1 after that, since getRewardCoin clamps to the last entry.
	/// </summary>
	static int[] passCountCoin = new int[] { 50, 20, 5, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };

	private void Start()
	{
		GamePlayController.i.RestoreLife();

		oldLinePreuse = ShopLineList.getLinePreuse();
		oldTruckPreuse = ShopTruckList.getTruckPreuse();
		ShopTruckList.setTruckPreuse(-1);
		ShopLineList.setLinePreuse(-1);

		RandomGiftPref.addRandomGiftCount(1);

		TimeCounterController timeCounter = FindObjectOfType<TimeCounterController>();
		LineCounterController lineCounter = FindObjectOfType<LineCounterController>();
		RockCollectorController rock = FindObjectOfType<RockCollectorController>();

		bool[] oldStars = GamePlayScene.levelInfo.getStars();

		// The solve star is always won. The time star needs a time below floor(solvableTime)+1, so
		// solvableTime 12.7 allows anything under 13. The line star needs lineCount at most
		// solvableLine.
		bool[] stars = new bool[] {
			true,
			timeCounter.time < Mathf.FloorToInt(timeCounter.solvableTime) + 1,
			lineCounter.lineCount <= lineCounter.solvableLine
		};

		StartCoroutine(setStar(() =>
		{
			solveStar.setWon(stars[0]);
			timeStar.setWon(stars[1]);
			lineStar.setWon(stars[2]);
		}));

		// The gift appears only if this level lacked at least one star before, now has all three,
		// and has a levelID of 2 or more.
		if (!oldStars[0] || !oldStars[1] || !oldStars[2])
		{
			if (stars[0] && stars[1] && stars[2] && GamePlayScene.levelInfo.levelID >= 2)
			{
				ThreeStarGift.gameObject.SetActive(true);
			}
		}

		LevelPrefabController levelPrefabController = GameLevelList.i.levels[GamePlayScene.levelInfo.levelID].getLevelPrefab();
		solved.setView("Solved", stars[0]);
		// Time is clamped at 0 and cut to one decimal, so 12.37 becomes floor(123.7)/10 = 12.3,
		// shown against the prefab's solveTime minus one second.
		time.setView(string.Empty
			+ (Mathf.FloorToInt(Mathf.Max(timeCounter.time, 0) * 10) / 10f).ToString()
			+ "s/"
			+ (levelPrefabController.solveTime - 1f) + "s",
			stars[1]);
		line.setView(string.Empty
			+ lineCounter.lineCount.ToString()
			+ "/"
			+ levelPrefabController.solveLines,
			stars[2]);

		//addCoin
		addCoin = 0;

		addCoin += getRewardCoin(GamePlayScene.levelInfo.getPassCount());

		coin_solved_text.text = addCoin.ToString();
		coin_solved.setRewarding();
		coin_time.setRewarded();
		coin_line.setRewarded();

		// Incremented after the count is read, so the next completion gets the next table entry.
		GamePlayScene.levelInfo.addPassCount();

		// Everything below, including saving stars, time and lines, the analytics call and the ad,
		// runs only when coins were added.
		if (addCoin == 0) return;
		CoinPref.addCoin(addCoin);

		StartCoroutine(FuncGO.delayCoroutineRealtime(() =>
		{
			CoinViewController.UpdateUIAll(0f, 0.6f);
		}, 6f));

		GamePlayScene.levelInfo.setStars(stars);
		GamePlayScene.levelInfo.setPassedTime(Mathf.Max(timeCounter.time, 0));
		GamePlayScene.levelInfo.setPassedLines(lineCounter.lineCount);

		AnFunction.levelComplete(
			GamePlayScene.levelInfo.levelID + 1,
			stars.Aggregate(0, (result, isStar) => isStar ? result + 1 : result),
			timeCounter.time,
			lineCounter.lineCount,
			stars.Aggregate(string.Empty, (result, isStar) => result + "," + (isStar ? "1" : "0")).Trim(',')
		);

		StartCoroutine(showAds());
	}

	/// <summary>
	/// Shows a limited interstitial 3 s after completion, only for a levelID above 5.
	/// </summary>
	IEnumerator showAds ()
	{
		yield return new WaitForSeconds(3f);
		if (GamePlayScene.levelInfo.levelID > 5)
		{
			InterstitialAds.LimitedShow();
		}
	}

	/// <summary>
	/// Waits for the end of the frame and then one scaled second before running action, used to
	/// reveal the stars.
	/// </summary>
	IEnumerator setStar (Action action)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(1f);
		action();
	}

	int getRewardCoin(int countID)
	{
		return passCountCoin[Mathf.Min(countID, passCountCoin.Length - 1)];
	}

	public void UpdateScreenShoot()
	{
	}

	public void nextLevel()
	{
		// Shared with replay and levelMenu, so a second click on any of them does nothing.
		if (ButtonClicked) return;
		ButtonClicked = true;

		AnimateCollectCoin(); // Always animate
		
		StartCoroutine(FuncGO.delayCoroutineRealtime(() =>
		{
			RateMeController.showRateMe(() =>
			{
				GamePlayController.i.nextLevel();
			});
		}, 1f));
	}

	public void replay()
	{
		if (ButtonClicked) return;
		ButtonClicked = true;

		if (oldLinePreuse >= 0)
		{
			ShopLineList.setLinePreuse(oldLinePreuse);
		}
		if (oldTruckPreuse >= 0)
		{
			ShopTruckList.setTruckPreuse(oldTruckPreuse);
		}

		FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Reset_Level, "Completed_" + (GamePlayScene.levelInfo.levelID + 1));

		AnimateCollectCoin(); // Always animate

		StartCoroutine(FuncGO.delayCoroutineRealtime(() =>
		{
			RateMeController.showRateMe(() =>
			{
				SceneSwitch.openLevel(GamePlayScene.levelInfo.levelID);
			});
		}, 1f));
	}

	public void AnimateCollectCoin()
	{
		// Animates at most ten coins: addCoin 50 gives 10, addCoin 5 gives 5.
		var count = 10;
		if (addCoin < count)
			count = addCoin;

		// Animate
		CoinCollectAnimation.Animate(count);
	}

	public void shareButton()
	{
		StartCoroutine(shareCoroutine());
	}

	IEnumerator shareCoroutine()
	{
		// Hides this panel for one rendered frame so the share image update happens without it,
		// then restores it.
		GetComponent<CanvasGroup>().alpha = 0;
		yield return new WaitForEndOfFrame();
		GlobalFunction.UpdateShareImage();
		GetComponent<CanvasGroup>().alpha = 1;
		GlobalFunction.shareImage();
	}

	public void rateButton()
	{
		GlobalFunction.rateGame();
	}

	public void levelMenu()
	{
		if (ButtonClicked) return;
		ButtonClicked = true;

		AnimateCollectCoin(); // Always animate

		StartCoroutine(FuncGO.delayCoroutineRealtime(() =>
		{
			SceneSwitch.openLevel(GamePlayScene.levelInfo.levelID);
			GamePlayController.i.backButton();
		}, 1f));
	}

	public void prepareScreenShotShare()
	{
		GlobalFunction.UpdateShareImage();
	}
}
