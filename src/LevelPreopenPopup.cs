/*
 * Popup that unlocks a single level, paid for by watching a reward video or by spending coins.
 * show stores the level and the callbacks for this showing. A successful purchase invokes both the
 * inspector-assigned onBuyComplete event and the per-show callback. hide animates out and calls
 * onClose, while totallyHide deactivates the object.
 */
using UnityEngine.UI;
using System;
using UnityEngine;
using UnityEngine.Events;

public class LevelPreopenPopup : MonoBehaviour {

    [SerializeField]
    public class LevelPreopenEvent : UnityEvent<GameLevelInfo> { }
    public Text description;
    [NonSerialized]
    public GameLevelInfo levelInfo;
    public LevelPreopenEvent onBuyComplete = new LevelPreopenEvent();
    /// <summary>
    /// Empty default delegates let the callbacks be invoked safely before any show call.
    /// </summary>
    Action<GameLevelInfo> _onBuyComplete = delegate {
    };

    Action onClose = delegate {

    };

    Animator _anim;
    /// <summary>
    /// The Animator is looked up on first use and then cached.
    /// </summary>
    Animator anim {
        get {
            if (_anim == null) {
                _anim = GetComponent<Animator>();
            }
            return _anim;
        }
    }

    public Text coinPrice;

    public void show(GameLevelInfo levelInfo, Action<GameLevelInfo> onBuyComplete, Action onClose) {
        description.text = "Unlock level " + (levelInfo.levelID + 1);
        this.levelInfo = levelInfo;
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
        anim.SetBool("Show", true);
        this._onBuyComplete = onBuyComplete;
        this.onClose = onClose;
        // Each showing starts with the ad guard cleared.
        showingAds = false;

        if (coinPrice != null) {
            coinPrice.text = LevelPreopenPrice.getPrice(levelInfo.levelID).ToString();
        }
    }

    public void hide() {
        anim.SetBool("Show", false);
        onClose();
    }

    public void totallyHide() {
        gameObject.SetActive(false);
    }

    bool showingAds;
    /// <summary>
    /// showingAds is set when the video starts and cleared when it reports a result, so taps during
    /// playback are ignored.
    /// </summary>
    public void buyButton() {
        if (showingAds) {
            return;
        }

        VideoRewardAds.showVideo(() => {
            showingAds = true;
        }, success => {
            if (success) {
                onBuyComplete.Invoke(levelInfo);
                _onBuyComplete(levelInfo);
                FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "S_Ads_Buy_Level_" + (levelInfo.levelID + 1));
            } else {
                FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "F_Ads_Buy_Level_" + (levelInfo.levelID + 1));
            }
            showingAds = false;
        });
    }

    public void buyCoinButton() {
        // The price comes from LevelPreopenPrice, a flat 1000 coins. When coins are short, the
        // shop opens instead and the level stays locked.
        int coinNeeded = LevelPreopenPrice.getPrice(levelInfo.levelID);
        if (CoinPref.getCoin() >= coinNeeded) {
            CoinPref.addCoin(-coinNeeded);
            onBuyComplete.Invoke(levelInfo);
            _onBuyComplete(levelInfo);
            FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "S_Buy_Level_" + (levelInfo.levelID + 1));
        } else {
            ShopCoinController.show(0);
            FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "F_Buy_Level_" + (levelInfo.levelID + 1));
        }
    }
}
