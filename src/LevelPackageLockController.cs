/*
 * Lock overlay for one level package. The unlocked state is the presence of its PlayerPrefs key.
 * buyCoin spends price coins, records the key and asks the parent map panel to refresh all locks,
 * or opens the coin shop when coins fall short.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class LevelPackageLockController : MonoBehaviour {
    public string key;
    public int price;

    public Text starText;
    public Text description;
    public Text priceText;
    public Text purchaseText;

    public Transform buyCoinButton;
    public Transform purchaseButton;
    public Transform content;
    void Start() {
    }

    /// <summary>
    /// Passing true shows both buy buttons and keeps the content at the top. Passing false hides
    /// them and moves the content down 110 units.
    /// </summary>
    public void blockBuy(bool block) {
        buyCoinButton.gameObject.SetActive(block);
        purchaseButton.gameObject.SetActive(block);
        if (block) {
            content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        } else {
            content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -110);
        }
    }

    public void buyCoin() {
        if (CoinPref.getCoin() >= price) {
            CoinPref.addCoin(-price);
            setUnlocked();
            GetComponentInParent<GameMap_LevelPanelController>().UpdatePackageLocks();
            FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "Success_" + price + "_Level_Package_" + key);
        } else {
            ShopCoinController.show(0);
            FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Buy_Coin, "Fail_" + price + "_Level_Package_" + key);
        }
    }

    public void purchase() {

    }

    public bool isUnlocked() {
        // Only the key's existence is checked, so any stored value counts as unlocked.
        return PlayerPrefs.HasKey(key);
    }

    public void setUnlocked() {
        PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.Save();
    }
}
