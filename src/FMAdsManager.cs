using UnityEngine;
using UnityEngine.UI;

using System;


/// <summary>
/// FM Ads manager class
/// </summary>
public class FMAdsManager
{
    /// <summary>
    /// Null until init is called; every public call below checks it and quietly does nothing or
    /// returns false while it is unset.
    /// </summary>
    private IFMAdsMediation mediation;

    /// <summary>
    /// The instance.
    /// </summary>
    private static FMAdsManager instance;

    /// <summary>
    /// The on close full screen banner action.
    /// </summary>
    private Action onCloseFullScreenBannerAction;

    /// <summary>
    /// The on reward user action.
    /// </summary>
    private Action onRewardUserAction;

    /// <summary>
    /// The on rewarded video cancelled action
    /// </summary>
    private Action onRewardedVideoCancelledAction;

    /// <summary>
    /// The on rewarded video ready action
    /// </summary>
    private Action onRewardedVideoReadyAction;

    /// <summary>
    /// The on ads removed action.
    /// </summary>
    private Action onAdsRemovedAction;

    /// <summary>
    /// The on ads restored action.
    /// </summary>
    private Action onAdsRestoredAction;

    /// <summary>
    /// The on purchase remove ads successfully action.
    /// </summary>
    private Action onPurchaseRemoveAdsSuccessfullyAction;

    /// <summary>
    /// The on purchase remove ads error action.
    /// </summary>
    private Action onPurchaseRemoveAdsErrorAction;

    /// <summary>
    /// Initializes a new instance of the FMAdsManager class.
    /// </summary>
    public FMAdsManager()
    {
        // Subscribed once per instance and never removed, so each extra FMAdsManager built with
        // new would answer every event a second time; use GetInstance.
        QuaneRioEventManager.onCloseFullScreenBanner += onCloseFullScreenBanner;
        QuaneRioEventManager.onRewardUser += onRewardUser;
        QuaneRioEventManager.onRewardCancelled += onRewardedVideoCancelled;
        QuaneRioEventManager.onRewardedVideoReady += onRewardedVideoReady;
        QuaneRioEventManager.onAdRemoved += onAdsRemoved;
        QuaneRioEventManager.onAdShowAgain += onAdsRestored;
        QuaneRioEventManager.onStoreRemoveAdsPurchaseSuccessfully += onPurchaseRemoveAdsSuccessfully;
        QuaneRioEventManager.onStoreRemoveAdsPurchaseError += onPurchaseRemoveAdsError;
        // Touched here only so the stats singleton exists as soon as the ads manager does.
        FMAdsStats.GetInstance();
    }

    /// <summary>
    /// Lazy singleton with no lock, so it assumes first use comes from one thread, the Unity main
    /// thread.
    /// </summary>
    public static FMAdsManager GetInstance()
    {
        if (instance == null)
        {
            instance = new FMAdsManager();
        }
        return instance;
    }

    /// <summary>
    /// Init Mediation
    /// </summary>
    /// <param name="_mediation"></param>
    public void init(IFMAdsMediation _mediation)
    {
        // Replaces any earlier mediation; a null argument throws on the log line below, after the
        // field is already cleared.
        mediation = _mediation;
        Debug.Log("FMMediation: " + mediation.mediationName());
    }

    /// <summary>
    /// Initializes the medium rect.
    /// Call to pre-load medium rect banner ads.
    /// </summary>
    /// <param name="adUnit">Ad unit. Ad unit is AppLovin's ZoneId or Admob's AdUnitId.</param>
    public void initializeMediumRect(string adUnit)
    {
        if (mediation != null)
        {
            mediation.initializeMediumRect(adUnit);
        }
    }

    /// <summary>
    /// Sets the custom key value.
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
    public void setCustomKeyValue(string key, string value)
    {
        if (mediation != null)
        {
            mediation.setCustomKeyValue(key, value);
        }
    }

    /// <summary>
    /// Sets the banner visibility.
    /// </summary>
    /// <param name="isVisible">If set to <c>true</c> is visible.</param>
    public void setBannerVisibility(bool isVisible)
    {
        if (mediation != null)
        {
            mediation.setBannerVisibility(isVisible);
        }
    }

    /// <summary>
    /// Gets the height of the banner in pixels.
    /// </summary>
    /// <returns>The banner height in pixels.</returns>
    public float getBannerHeightInPixels()
    {
        // Reads the height from the Android controller directly rather than from the mediation, so
        // it does not depend on init.
        return QuaneRioAndroidController.getBannerHeightInPixels();
    }

    #region FullScreen Banner

    /// <summary>
    /// Default chance passed to showInterstitial by the overloads without a probability; static, so
    /// a change affects every caller.
    /// </summary>
    public static float InterstitialProbability = 0.8f;

    /// <summary>
    /// Shows the fullscreen banner when starts the game.
    /// </summary>
    /// <returns><c>true</c>, if fullscreen banner was shown, <c>false</c> otherwise.</returns>
    public bool tryToShowStarGameFullScreenBanner()
    {
        return tryToShowStarGameFullScreenBanner(InterstitialProbability, null);
    }

    /// <summary>
    /// Shows the fullscreen banner when starts the game.
    /// </summary>
    /// <returns><c>true</c>, if fullscreen banner was shown, <c>false</c> otherwise.</returns>
    /// <param name="onCloseCallBack">On close fullscreen banner callback method.</param>
    public bool tryToShowStarGameFullScreenBanner(Action onCloseCallBack)
    {
        return tryToShowStarGameFullScreenBanner(InterstitialProbability, onCloseCallBack);
    }

    /// <summary>
    /// Shows the fullscreen banner when starts the game.
    /// </summary>
    /// <returns><c>true</c>, if fullscreen banner was shown, <c>false</c> otherwise.</returns>
    /// <param name="probability">Probability of showing the fullscreen banner.</param>
    public bool tryToShowStarGameFullScreenBanner(float probability, Action onCloseCallBack)
    {
        bool show = false;

        // Save the on close callback action
        onCloseFullScreenBannerAction = onCloseCallBack;
        if (mediation != null)
        {
            show = mediation.showInterstitial(probability);
        }

        return show;
    }

    /// <summary>
    /// Shows the fullscreen banner when ends the game.
    /// </summary>
    /// <returns><c>true</c>, if fullscreen banner was shown, <c>false</c> otherwise.</returns>
    public bool tryToShowEndGameFullScreenBanner()
    {
        return tryToShowEndGameFullScreenBanner(InterstitialProbability, null);
    }

    /// <summary>
    /// Shows the fullscreen banner when ends the game.
    /// </summary>
    /// <returns><c>true</c>, if fullscreen banner was shown, <c>false</c> otherwise.</returns>
    /// <param name="onCloseCallBack">On close fullscreen banner callback method.</param>
    public bool tryToShowEndGameFullScreenBanner(Action onCloseCallBack)
    {
        return tryToShowEndGameFullScreenBanner(InterstitialProbability, onCloseCallBack);
    }

    /// <summary>
    /// Shows the fullscreen banner when ends the game.
    /// </summary>
    /// <returns><c>true</c>, if fullscreen banner was shown, <c>false</c> otherwise.</returns>
    /// <param name="probability">Probability of showing the fullscreen banner.</param>
    public bool tryToShowEndGameFullScreenBanner(float probability, Action onCloseCallBack)
    {
        bool show = false;

        // Save the on close callback action
        onCloseFullScreenBannerAction = onCloseCallBack;
        if (mediation != null)
        {
            show = mediation.showInterstitial(probability);
        }
        return show;
    }
    #endregion

    #region MediumRect Banner
    /// <summary>
    /// Determines if medium rectangle banner is available.
    /// </summary>
    public bool isMediumRectBannerAvailable()
    {
        // Always false in the editor, whatever the mediation reports.
        if (Application.isEditor)
        {
            return false;
        }
        bool available = false;
        if (mediation != null)
        {
            available = mediation.isMediumRectBannerAvailable();
        }
        return available;
    }

    /// <summary>
    /// Shows the medium rect banner.
    /// </summary>
    /// <returns><c>true</c>, if medium rect banner was shown, <c>false</c> otherwise.</returns>
    public bool showMediumRectBanner()
    {
        // Position 0,0 is passed straight to the mediation; what it means there is up to the
        // mediation.
        return showMediumRectBanner(0, 0);
    }

    /// <summary>
    /// Shows the medium rect banner.
    /// </summary>
    /// <returns><c>true</c>, if medium rect banner was shown, <c>false</c> otherwise.</returns>
    /// <param name="posX">Posx.</param>
    /// <param name="posY">Posy.</param>
    public bool showMediumRectBanner(int posX, int posY)
    {
        // In the editor this returns false before the mediation is ever asked.
        if (Application.isEditor)
        {
            return false;
        }
        bool show = false;
        if (mediation != null)
        {
            show = mediation.showMediumRect(posX, posY);
        }
        return show;
    }

    /// <summary>
    /// Hide MediumRectBanner.
    /// </summary>
    public void hideMediumRectBanner()
    {
        if (Application.isEditor)
        {
            return;
        }
        if (mediation != null)
        {
            mediation.hideMediumRect();
        }
    }
    #endregion

    #region Special Events

    /// <summary>
    /// Registers the end game screen as shown
    /// </summary>
    public void registerEndGameScreenPresented()
    {
        // Forwards to the event manager only when its instance exists; otherwise the call is
        // dropped.
        QuaneRioEventManager controller = QuaneRioEventManager.GetInstance();
        if (controller != null)
            controller.oEGSp();
    }
    #endregion

    #region Reward video

    /// <summary>
    /// Determines if rewarded video is available.
    /// </summary>
    /// <returns><c>true</c> if rewarded video is available; otherwise, <c>false</c>.</returns>
    public bool isRewardedVideoAvailable()
    {
        bool isVideo = false;
        if (mediation != null)
        {
            isVideo = mediation.isRewardedVideoAvailable();
        }
        return isVideo;
    }

    /// <summary>
    /// Try to show the rewarded video.
    /// </summary>
    /// <returns><c>true</c>, if rewarded video is shown, <c>false</c> otherwise.</returns>
    /// <param name="onRewardUserCallback">On reward user callback, called when the user should be rewarded for watching the rewarded video.</param>
    /// <param name="onRewardedVideoCancelledCallback">On reward cancelled callback, called when the rewarded video is cancelled.</param>
    public bool tryToShowRewardedVideo(Action onRewardUserCallback, Action onRewardedVideoCancelledCallback)
    {

        bool show = false;

        // Save the callback actions to trigger later
        onRewardUserAction = onRewardUserCallback;
        onRewardedVideoCancelledAction = onRewardedVideoCancelledCallback;

        if (mediation != null)
        {
            show = mediation.showRewardedVideo();
        }

        return show;
    }
    #endregion

    #region Special
    /// <summary>
    /// Determines if showing ads is allowed.
    /// </summary>
    /// <returns><c>true</c> if this instance is ad allowed; otherwise, <c>false</c>.</returns>
    public bool isAdAllowed()
    {
        // Always true; nothing in this class reads it.
        return true;
    }
    #endregion

    #region Callback Actions
    /// <summary>
    /// Try purchase remove ads.
    /// </summary>
    /// <param name="onPurchaseSuccessfull">On purchase successfull.</param>
    /// <param name="onPurchaseError">On purchase error.</param>
    public void tryPurchaseRemoveAds(Action onPurchaseSuccessfull, Action onPurchaseError)
    {
        onPurchaseRemoveAdsSuccessfullyAction = onPurchaseSuccessfull;
        onPurchaseRemoveAdsErrorAction = onPurchaseError;

        // Reports an error right away, so the success callback is stored but only runs if the
        // store success event fires later.
        onPurchaseRemoveAdsError();
    }

    #region Callbacks needed only for testing purposes

    /// <summary>
    /// Sets the on rewarded video ready action. Used for testing purposes only.
    /// </summary>
    /// <param name="onRewardedVideoCallback">On rewarded video callback.</param>
    public void setOnRewardedVideoReadyAction(Action onRewardedVideoCallback)
    {
        // Unlike the reward and close callbacks, this one is kept after firing and runs on every
        // ready event.
        onRewardedVideoReadyAction = onRewardedVideoCallback;
    }

    /// <summary>
    /// Sets the on remove ads action. Used for testing purposes only.
    /// </summary>
    /// <param name="onAdsRemovedCallback">On ads removed callback.</param>
    public void setOnAdsRemovedAction(Action onAdsRemovedCallback)
    {
        onAdsRemovedAction = onAdsRemovedCallback;
    }

    /// <summary>
    /// Sets the on restore ads action. Used for testing purposes only.
    /// </summary>
    /// <param name="onAdsRestoredCallback">On ads restored callback.</param>
    public void setOnAdsShowAgainAction(Action onAdsRestoredCallback)
    {
        onAdsRestoredAction = onAdsRestoredCallback;
    }
    #endregion

    /// <summary>
    /// (Event) On close the fullscreen banner.
    /// </summary>
    void onCloseFullScreenBanner()
    {
        if (onCloseFullScreenBannerAction != null)
        {
            onCloseFullScreenBannerAction();
            // Cleared after running so a second close event does not run it twice; if the callback
            // throws, it stays set.
            onCloseFullScreenBannerAction = null;
        }
    }

    /// <summary>
    /// (Event) On reward user.
    /// </summary>
    void onRewardUser()
    {
        if (onRewardUserAction != null)
        {
            onRewardUserAction();
            // One-shot: a duplicate reward event for the same video grants nothing extra.
            onRewardUserAction = null;
        }
    }

    /// <summary>
    /// (Event) On rewarded video cancelled.
    /// </summary>
    void onRewardedVideoCancelled()
    {
        if (onRewardedVideoCancelledAction != null)
        {
            onRewardedVideoCancelledAction();
            // One-shot like the reward callback; the reward callback is not cleared here, so a
            // later reward event can still fire it.
            onRewardedVideoCancelledAction = null;
        }
    }

    /// <summary>
    /// (Event) On rewarded video ready.
    /// </summary>
    void onRewardedVideoReady()
    {
        if (onRewardedVideoReadyAction != null)
        {
            onRewardedVideoReadyAction();
        }
    }

    /// <summary>
    /// (Event) On ads removed.
    /// </summary>
    void onAdsRemoved()
    {
        if (onAdsRemovedAction != null)
        {
            // Persistent: every removal event runs it again until it is replaced.
            onAdsRemovedAction();
        }
    }

    /// <summary>
    /// (Event) On ads restored.
    /// </summary>
    void onAdsRestored()
    {
        if (onAdsRestoredAction != null)
        {
            onAdsRestoredAction.Invoke();
        }
    }

    /// <summary>
    /// (Event) On purchase remove ads successfully.
    /// </summary>
    void onPurchaseRemoveAdsSuccessfully()
    {
        if (onPurchaseRemoveAdsSuccessfullyAction != null)
        {
            // Not cleared after running, so a repeated success event runs it again.
            onPurchaseRemoveAdsSuccessfullyAction.Invoke();
        }
    }

    /// <summary>
    /// (Event) On purchase remove ads error.
    /// </summary>
    void onPurchaseRemoveAdsError()
    {
        if (onPurchaseRemoveAdsErrorAction != null)
        {
            onPurchaseRemoveAdsErrorAction.Invoke();
        }
    }
    #endregion
}

/// <summary>
/// DictionaryOfFMAdTypeInt serialize class
/// </summary>
[Serializable]
class DictionaryOfFMAdTypeInt : SerialDic<FMAdType, int>
{

}
