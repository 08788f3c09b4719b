/*
 * Keeps one tracker alive across scene loads and, on app pause, logs where the player left the
 * game. The logged value is built from the scene name, markers for a showing ad or an open
 * completion screen, and the level number. Pauses in the first 10 seconds of runtime, or within 3
 * seconds of an ad being opened, are skipped. Only the instance held in the static field reacts to
 * lifecycle callbacks, so a duplicate never logs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ApplicationExitTracker : MonoBehaviour
{
    static ApplicationExitTracker i;

    private void Awake()
    {
        // A newly loaded copy sees the surviving tracker and destroys itself.
        if (FindObjectsOfType<ApplicationExitTracker>().Length > 1)
        {
            Destroy(gameObject);
        }
        else
        {
            i = this;
            transform.SetParent(null);
            DontDestroyOnLoad(gameObject);
        }
    }

    void OnApplicationPause(bool pause)
	{
		if (i != this) return;
		Debug.Log("pause=" + pause);
        if (Time.realtimeSinceStartup < 10f)
        {
            return;
        }

        if (Time.realtimeSinceStartup - GoogleAdsInitialize.lastAdsOpenTime < 3f)
        {
            return;
        }
        if (pause)
        {
            string sceneName = SceneManager.GetActiveScene().name;
            sceneName += VideoRewardAds.adsShowing || InterstitialAds.adsShowing ? "_ads" : string.Empty ;
            sceneName += GameObject.Find("GameComplete") != null ? "_completed" : string.Empty;
            // levelID is zero-based, so scene Game with an ad showing on levelID 2 logs
            // Game_ads_lv3.
            sceneName += "_lv" + (GamePlayScene.levelInfo.levelID+1);
            FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Leaving_Game, sceneName);
        }
	}

	void OnApplicationFocus(bool focus)
	{
		if (i != this) return;
		Debug.Log("focus=" + focus);
	}

	void OnApplicationQuit()
	{
		if (i != this) return;
		i = null;
		Debug.Log("Quit");
        
		LogGameExit();
	}

	void OnDestroy()
	{
		if (i != this) return;
		i = null;
		LogGameExit();
	}

	void LogGameExit()
	{
		
	}
}
