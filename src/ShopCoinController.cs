using UnityEngine;

/// <summary>
/// The coin shop popup, loaded from Resources and opened on one of its tabs.
/// </summary>
public class ShopCoinController : MonoBehaviour {
    public Transform[] tabs;

    public static void show(int tab) {
        ShopCoinController prefab = Resources.Load<ShopCoinController>("Shop Coin");
        if (prefab == null) {
            Debug.LogWarning("Shop Coin prefab not found");
            return;
        }
        Canvas canvas = Object.FindObjectOfType<Canvas>();
        ShopCoinController shop = canvas != null ? Instantiate(prefab, canvas.transform) : Instantiate(prefab);
        shop.transform.SetAsLastSibling();
        shop.gameObject.SetActive(true);
        // An unknown tab index leaves the tabs as the prefab has them.
        if (shop.tabs != null && tab >= 0 && tab < shop.tabs.Length) {
            for (int i = 0; i < shop.tabs.Length; i++) {
                if (shop.tabs[i] != null) {
                    shop.tabs[i].gameObject.SetActive(i == tab);
                }
            }
        }
    }

    public void close() {
        Destroy(gameObject);
    }
}
