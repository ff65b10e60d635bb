/*
 * Wraps the Appodeal interstitial. The load callback records the predicted eCPM and sets Loaded.
 * ShowInterstitial shows only when Appodeal reports it can. It also starts a 10-second coroutine
 * that reports a dismissal if the shown callback never arrives, and onInterstitialShown stops that
 * coroutine. Closed and clicked callbacks forward the owner's actions on the main thread.
 */
using System;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class FMTAppodealInterstitial : IInterstitialAdListener
{
    public double Ecpm
    {
        get;
        private set;
    }

    public bool Loaded
    {
        get;
        private set;
    }

    private const float INTERSTITIAL_SHOW_TIMEOUT_IN_SECONDS = 10f;

    private Action onReceivedAd;
    private Action onPresentAd;
    private Action onDismissAd;
    private Action onClickAd;

    /// <summary>
    /// Handle to the latest timeout coroutine, kept so onInterstitialShown can stop it.
    /// </summary>
    private System.Collections.IEnumerator interstitialShowTimeout;

    private FMTAppodealInterstitial()
    {

    }

    public FMTAppodealInterstitial(Action onAdReceivedAction, Action onPresentAdAction, Action onDismissAdAction, Action onClickAdAction)
    {
        onReceivedAd = onAdReceivedAction;
        onPresentAd = onPresentAdAction;
        onDismissAd = onDismissAdAction;
        onClickAd = onClickAdAction;

        Appodeal.setInterstitialCallbacks(this);
    }

    public bool ShowInterstitial()
    {
        bool retValue = false;
        if (Appodeal.canShow(Appodeal.INTERSTITIAL))
        {
            // The loaded ad is consumed by showing, so Loaded stays false until the next load
            // callback.
            Loaded = false;
            Appodeal.show(Appodeal.INTERSTITIAL);
            // If shown never fires within the timeout, the coroutine calls onDismissAd so the
            // owner is not left waiting; each show replaces the stored handle.
            interstitialShowTimeout = WaitAndCancelIterstitial(INTERSTITIAL_SHOW_TIMEOUT_IN_SECONDS);
            FMThreadManager.RunOnMainThread(interstitialShowTimeout);

            retValue = true;
        }

        return retValue;
    }

    public System.Collections.IEnumerator WaitAndCancelIterstitial(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // A timeout is reported through the same action as a real close.
        if (onDismissAd != null)
        {
            FMThreadManager.RunOnMainThread(onDismissAd);
        }
    }

    #region IInterstitialAdListener implementation

    // Called when Ad is loaded
    void IInterstitialAdListener.onInterstitialLoaded(bool isPrecache)
    {
        // Ecpm stays 0 until the first load.
        Ecpm = Appodeal.getPredictedEcpm(Appodeal.INTERSTITIAL);

        Loaded = true;
        if (onReceivedAd != null)
        {
            FMThreadManager.RunOnMainThread(onReceivedAd);
        }
    }

    // Called when Ad is failed to load
    void IInterstitialAdListener.onInterstitialFailedToLoad()
    {
    }

    // Called when Ad is shown
    void IInterstitialAdListener.onInterstitialShown()
    {
        // Stopping the timeout leaves the close callback as the only dismissal report for a shown
        // ad.
        FMThreadManager.StopRunningOnMainThread(interstitialShowTimeout);
        if (onPresentAd != null)
        {
            FMThreadManager.RunOnMainThread(onPresentAd);
        }
    }

    void IInterstitialAdListener.onInterstitialClosed()
    {
        if (onDismissAd != null)
        {
            FMThreadManager.RunOnMainThread(onDismissAd);
        }
    }

    void IInterstitialAdListener.onInterstitialClicked()
    {
        if (onClickAd != null)
        {
            FMThreadManager.RunOnMainThread(onClickAd);
        }
    }

    public void onInterstitialExpired()
    {
    }

    #endregion
}
