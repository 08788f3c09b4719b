/*
 * Shows either the rewarded-video button or a countdown until 605 seconds have passed since the
 * last free-coin claim. UpdateUI reads elapsed seconds from FreeCoinPref, destroys any earlier
 * countdown, then enables the button or spawns a countdown whose finish calls UpdateUI again.
 * ButtonClicked plays a video; on success it grants 300 coins and restarts the cooldown.
 */
using UnityEngine;

public class FreeCoinButtonController : MonoBehaviour
{
    public Transform videoButton;
    public CountdownController countdownPrefab;
    private float countdownTime = 605;

    private CountdownController countdown;

    void OnEnable()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        var freeCoinTime = FreeCoinPref.getTime();
        if (countdown != null)
        {
            GameObject.Destroy(countdown.gameObject);
        }
        if (freeCoinTime >= countdownTime)
        {
            videoButton.gameObject.SetActive(true);
        }
        else
        {
            // The copy is activated below, since it keeps the template's active state.
            countdown = Instantiate(countdownPrefab, countdownPrefab.transform.parent, false);
            // Example: 200 seconds elapsed gives a 405-second countdown.
            countdown.duration = countdownTime - freeCoinTime;
            countdown.onCountFinish.AddListener(() =>
            {
                UpdateUI();
            });
            countdown.gameObject.SetActive(true);
            videoButton.gameObject.SetActive(false);
        }
    }

    public void ButtonClicked()
    {

        VideoRewardAds.showVideo(() =>
        {
            //On show success
        }, (bool success) =>
        {
            //On watch complete
            if (success)
            {
                CoinPref.addCoin(300);
                CoinViewController.UpdateUIAll(0f, 0.6f);
                // Resetting before UpdateUI makes elapsed time near zero, so a full countdown
                // replaces the button.
                FreeCoinPref.resetTime();
                UpdateUI();
				FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "S_FreeCoin");
            }
			else
			{
				FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "F_FreeCoin");
			}
        });
    }
}
