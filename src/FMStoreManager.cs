/*
 * Keeps one lazily created store object whose constructor subscribes private handlers to seven
 * QuaneRioEventManager store events. The purchase, redeem and restore methods save the caller's
 * success and error callbacks. When the matching event fires, its handler runs the saved callback
 * once and clears it. Each new call to one of these methods overwrites that operation's previous
 * pair, so only the latest caller is notified. The ready event also sets isStoreReady, which
 * callers can read instead of waiting for a callback.
 */
using UnityEngine;
using System;

public class FMStoreManager
{
	private static FMStoreManager instance;

	/// <summary>
	/// Set to true only in onStoreReady and never reset here, so it stays true after the first
	/// ready event.
	/// </summary>
	public bool isStoreReady;
    
    private System.Action onStoreReadyAction;
    private System.Action onRedeemSuccessFullyAction;
    private System.Action onRedeemErrorAction;
    private System.Action onPurchaseInAppSuccessfullyAction;
    private System.Action onPurchaseInAppErrorAction;
    private System.Action onRestoreSuccessfullyAction;
    private System.Action onRestoreErrorAction;

    /// <summary>
    /// Events raised before the first GetInstance call reach no handler here, because the
    /// subscriptions are made only when the instance is constructed.
    /// </summary>
    public FMStoreManager()
    {
        QuaneRioEventManager.onStoreReady += onStoreReady;
        QuaneRioEventManager.onStoreRedeemSuccessfully += onRedeemSuccessFully;
        QuaneRioEventManager.onStoreRedeemError += onRedeemError;
        QuaneRioEventManager.onStoreInAppPurchaseSuccessfully += onPurchaseInAppSuccessfully;
        QuaneRioEventManager.onStoreInAppPurchaseError += onPurchaseInAppError;
        QuaneRioEventManager.onRestorePurchasesSuccessfully += onRestoreSuccessfully;
        QuaneRioEventManager.onRestorePurchasesError += onRestoreError;
    }

    public static FMStoreManager GetInstance()
    {
        if (instance == null)
        {
            instance = new FMStoreManager();
        }
        return instance;
    }

    /// <summary>
    /// Only a later ready event runs this callback; if the store is already ready, read
    /// isStoreReady instead.
    /// </summary>
    public void setOnStoreReadyAction(System.Action onStoreReadyCallback)
    {
        this.onStoreReadyAction = onStoreReadyCallback;
    }

    public StoreData getStoreData(string virtualGoodType, bool isDiscountStore)
    {
        StoreData storeData = null;
        return storeData;
    }

    public FreeOfferData getFreeOfferDataJson(String virtualGoodType)
    {
        FreeOfferData freeOfferData = null;
        return freeOfferData;
    }

    public void consumeFreeOffer(String virtualGoodType)
    {

    }

    public int getQuantityToWarnUser(String virtualGoodType)
    {
        int quantityToWarnUser = 0;
        return quantityToWarnUser;
    }

    /// <summary>
    /// Only the callback whose event fires is cleared, so the other one stays set until its own
    /// event fires or a later call replaces it.
    /// </summary>
    public bool purchaseVirtualGood(String productId, System.Action onPurchaseSuccessfullyCallback,
        System.Action onPurchaseErrorCallback)
    {
        bool purchaseOK = false;
        onPurchaseInAppSuccessfullyAction = onPurchaseSuccessfullyCallback;
        onPurchaseInAppErrorAction = onPurchaseErrorCallback;
        return purchaseOK;
    }

    public void redeemCode(String code, String appName, System.Action onRedeemSuccessfullyCallback,
        System.Action onRedeemErrorCallback)
    {
        this.onRedeemSuccessFullyAction = onRedeemSuccessfullyCallback;
        this.onRedeemErrorAction = onRedeemErrorCallback;
    }

    public void restorePurchases(System.Action onRestoreSuccessfullyCallback, System.Action onRestoreErrorCallback)
    {
        onRestoreSuccessfullyAction = onRestoreSuccessfullyCallback;
        onRestoreErrorAction = onRestoreErrorCallback;
    }

    public int getVirtualGoodQuantity(String virtualGoodType)
    {
        int quantity = 0;
        return quantity;
    }

    public bool consumeVirtualGood(String virtualGoodType, int quantity)
    {
        bool consumptionOK = false;
        return consumptionOK;
    }

    /// <summary>
    /// The flag is set before the callback runs, so the callback already sees the store as ready.
    /// </summary>
    private void onStoreReady()
    {
        isStoreReady = true;

        if (onStoreReadyAction != null)
        {
            onStoreReadyAction();
            // Clearing here means a stored callback runs for one ready event only.
            onStoreReadyAction = null;
        }
    }

    private void onRedeemSuccessFully()
    {
        if (onRedeemSuccessFullyAction != null)
        {
            onRedeemSuccessFullyAction();
            onRedeemSuccessFullyAction = null;
        }
    }

    private void onRedeemError()
    {
        if (onRedeemErrorAction != null)
        {
            onRedeemErrorAction();
            onRedeemErrorAction = null;
        }
    }

    /// <summary>
    /// The same run-once-then-clear pattern is used by every handler below, each with its own saved
    /// callback.
    /// </summary>
    private void onPurchaseInAppSuccessfully()
    {
        if (onPurchaseInAppSuccessfullyAction != null)
        {
            onPurchaseInAppSuccessfullyAction();
            onPurchaseInAppSuccessfullyAction = null;
        }
    }

    private void onPurchaseInAppError()
    {
        if (onPurchaseInAppErrorAction != null)
        {
            onPurchaseInAppErrorAction();
            onPurchaseInAppErrorAction = null;
        }
    }

    private void onRestoreSuccessfully()
    {
        if (onRestoreSuccessfullyAction != null)
        {
            onRestoreSuccessfullyAction();
            onRestoreSuccessfullyAction = null;
        }
    }

    private void onRestoreError()
    {
        if (onRestoreErrorAction != null)
        {
            onRestoreErrorAction();
            onRestoreErrorAction = null;
        }
    }
}
