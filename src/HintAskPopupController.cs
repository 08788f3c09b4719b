/*
 * Drives the hint offer popup. The player gets the hint either by watching a rewarded video or by
 * paying the level's coin price, and each outcome is logged with an S_ or F_ label. On success it
 * shows hintPopup; if coins are short, it opens the coin shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintAskPopupController : MonoBehaviour
{
    public string descriptionText;

    public Text price;

    public Popup hintPopup;

    bool requestingAds = false;

    private void Start()
    {
        if (price != null)
        {
            // descriptionText is used as the format string, with the level's hint price as its
            // first argument.
            price.text = string.Format(descriptionText, LevelHintPrice.getPrice(GamePlayScene.levelInfo.levelID));
        }
    }

    private void OnEnable()
    {
        // Clears the request flag every time the popup is shown again, so a new video can be
        // requested.
        requestingAds = false;
    }

    public void showHint()
    {
        // Blocks a second video request while one is still pending.
        if (requestingAds) return;
        VideoRewardAds.showVideo(()=>
        {
            // The first callback marks the request as active, and the result callback clears the
            // mark after either outcome.
            requestingAds = true;
        }, (success)=> {
            if (success)
            {
                hintPopup.show();
                FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "S_Hint_Ads_lv" + (GamePlayScene.levelInfo.levelID+1));
            }
            else
            {
                FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "F_Hint_Ads_lv" + (GamePlayScene.levelInfo.levelID+1));
            }
            requestingAds = false;
        }
        );
    }

    public void showCoinHint()
    {
        int price = LevelHintPrice.getPrice(GamePlayScene.levelInfo.levelID);
        // Coins are only taken when the balance covers the price. For example, with 30 coins and a
        // price of 50, the shop opens and nothing is deducted.
        if (CoinPref.getCoin() >= price)
        {
            CoinPref.addCoin(-price);
            CoinViewController.UpdateUIAll(0f, 0.6f);
            hintPopup.show();
            FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "S_Hint_Coin_lv" + (GamePlayScene.levelInfo.levelID+1));
        }
        else
        {
            ShopCoinController.show(0);
            FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "F_Hint_Coin_lv" + (GamePlayScene.levelInfo.levelID+1));
        }
    }
}
