/*
 * Sets up Unity IAP with one non-consumable remove-ads product and one consumable refill-life
 * product, and turns the store's callbacks into one completion callback per purchase. Awake starts
 * initialization, and the store later hands over its controller and extensions through
 * OnInitialized; until then buy reports false at once. buy records a pending product id and
 * callback, and ProcessPurchase or OnPurchaseFailed pass through finish, which calls that callback
 * only when the reported id matches.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through Unity IAP. One instance lives from the start scene on.
/// </summary>
public class IAP : MonoBehaviour, IStoreListener {
    public static IAP instance;

    const string removeAdsID = "removeads";
    const string refillLifeID = "refilllive";

    IStoreController controller;
    IExtensionProvider extensions;
    string pendingID;
    Action<bool> pendingCallback;

    void Awake() {
        // The start scene can be loaded again; its copy gives way to the one already running.
        if (instance != null && instance != this) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(removeAdsID, ProductType.NonConsumable);
        builder.AddProduct(refillLifeID, ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    void OnDestroy() {
        if (instance == this) {
            instance = null;
        }
    }

    /// <summary>
    /// onFinish gets true once the store confirms the purchase, false if it fails or the store is
    /// not ready.
    /// </summary>
    public static void buy(string id, Action<bool> onFinish) {
        // WithID gives null for an id that Awake did not register, so an unknown id also reports
        // false.
        if (instance == null || instance.controller == null || instance.controller.products.WithID(id) == null) {
            if (onFinish != null) {
                onFinish(false);
            }
            return;
        }
        // Only one purchase is tracked: a second buy before the first ends replaces the pending id
        // and callback, so the first callback is not called.
        instance.pendingID = id;
        instance.pendingCallback = onFinish;
        instance.controller.InitiatePurchase(id);
    }

    public void RestorePurchases() {
        if (extensions == null) {
            Debug.Log("IAP: restore before the store is ready");
            return;
        }
        // Restored products come back through ProcessPurchase.
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions((bool result) => {
            Debug.Log("IAP: restore finished " + result);
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("IAP: initialize failed " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
        string id = e.purchasedProduct.definition.id;
        // Purchases can arrive here with no pending callback, as restored ones do. The remove-ads
        // flag is saved anyway, and finish then does nothing.
        if (id == removeAdsID) {
            RemoveAdsPref.setAdsRemoved();
        }
        FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Purchase, "Success_" + id);
        finish(id, true);
        // Complete tells the store the product was handled, so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) {
        // product can be null, so the pending id is used to match the waiting callback.
        string id = product != null ? product.definition.id : pendingID;
        FirebaseLog.Log(FirebaseEventList.Event_Main, FirebaseEventList.Parameter_Purchase, "Fail_" + id);
        finish(id, false);
    }

    void finish(string id, bool success) {
        if (pendingCallback == null || pendingID != id) {
            return;
        }
        // Pending state is cleared before the call, so the callback can start another buy without
        // that buy's state being wiped afterwards.
        Action<bool> callback = pendingCallback;
        pendingCallback = null;
        pendingID = null;
        callback(success);
    }
}
