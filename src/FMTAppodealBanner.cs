/*
 * Wraps the Appodeal banner. The constructor registers this object as the banner listener and
 * starts caching. Each load records the predicted eCPM and notifies the owner on the main thread.
 * Shown and clicked events go to QuaneRioEventManager on the main thread. Visible tracks calls to
 * Show and Hide.
 */
using System;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class FMTAppodealBanner : IBannerAdListener
{
    public double Ecpm
    {
        get;
        private set;
    }

    public bool Visible
    {
        get;
        private set;
    }

    private Action onReceivedAd;

    private FMTAppodealBanner()
    {
    }

    public FMTAppodealBanner(Action onAdReceivedAction)
    {
        onReceivedAd = onAdReceivedAction;

        Appodeal.setBannerCallbacks(this);
        Appodeal.cache(Appodeal.BANNER);

        Visible = false;
    }

    public void Show()
    {
        // Show reaches Appodeal only when not already visible; Hide always does.
        if (!Visible)
        {
            Appodeal.show(Appodeal.BANNER);
            Visible = true;
        }
    }

    public void Hide()
    {
        Visible = false;
        Appodeal.hide(Appodeal.BANNER);
    }

    #region IBannerAdListener implementation

    void IBannerAdListener.onBannerLoaded(bool isPrecache)
    {
        // Read at load time, so Ecpm reflects the latest loaded banner and stays 0 until the first
        // load.
        Ecpm = Appodeal.getPredictedEcpm(Appodeal.BANNER);
        if (onReceivedAd != null)
        {
            FMThreadManager.RunOnMainThread(onReceivedAd);
        }
    }

    void IBannerAdListener.onBannerFailedToLoad()
    {
    }

    void IBannerAdListener.onBannerShown()
    {
        FMThreadManager.RunOnMainThread(() =>
        {
            QuaneRioEventManager.GetInstance().oIB();
        });
    }

    void IBannerAdListener.onBannerClicked()
    {
        FMThreadManager.RunOnMainThread(() =>
        {
            QuaneRioEventManager.GetInstance().oCB();
        });
    }

    public void onBannerExpired()
    {
    }

    #endregion
}
