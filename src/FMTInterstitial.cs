/*
 * Chooses between an Appodeal interstitial and an AdMob interstitial at show time. Each Appodeal
 * load sets the AdMob target eCPM and, when no AdMob ad is waiting, starts a waterfall at that
 * target. A received AdMob ad is held in availableAdMobAd until shown. Both networks share
 * present, dismiss and click handlers that report to QuaneRioEventManager. When nothing is
 * presented, the AdMob fallback unit is loaded and shown on arrival.
 */
using System;
using UnityEngine;

public class FMTInterstitial
{
    public Action onFullScreenAdShow { get; set; }

    private FMTAdMobInterstitial availableAdMobAd;
    private FMTAdMobInterstitialBidder adMobAdBidder;
    private double adMobTargetEcpm;

    private int consecutiveImpressionsAdMob;
    private int consecutiveImpressionsAppodeal;

    private FMTAppodealInterstitial appodealInterstitial;

    private static int DEFAULT_MAX_CONSECUTIVE_IMPRESSIONS = 2;

    public FMTInterstitial(FMTWaterfallData waterfallData)
    {
        appodealInterstitial = new FMTAppodealInterstitial(OnReceiveAppodealAd, OnAdPresented, OnAdDismissed, OnAdClicked);
        adMobAdBidder = new FMTAdMobInterstitialBidder(waterfallData, OnReceiveAdMobAd, OnReceiveAdMobFallback, OnAdPresented, OnAdDismissed, OnAdClicked);
    }

    public bool ShowInterstitial()
    {
        bool presentedAd = false;
        QuaneRioEventManager.GetInstance().oDII();

        // Order matters: the AdMob streak cap is checked first, then the Appodeal cap, then eCPM.
        // Example: AdMob ready at 3.0 and Appodeal loaded at 2.5, but AdMob already shown twice,
        // gives Appodeal.
        if (appodealInterstitial.Loaded && consecutiveImpressionsAdMob >= DEFAULT_MAX_CONSECUTIVE_IMPRESSIONS)
        {
            presentedAd = ShowAd(false);
        }
        else if (availableAdMobAd != null && availableAdMobAd.Loaded && consecutiveImpressionsAppodeal >= DEFAULT_MAX_CONSECUTIVE_IMPRESSIONS)
        {
            presentedAd = ShowAd(true);
        }
        else if (availableAdMobAd != null && availableAdMobAd.Ecpm > appodealInterstitial.Ecpm)
        {
            presentedAd = ShowAd(true);
        }
        else if (appodealInterstitial.Loaded)
        {
            presentedAd = ShowAd(false);
        }

        if (!presentedAd)
        {
            adMobAdBidder.LoadFallback();
        }

        return presentedAd;
    }

    private bool ShowAd(bool mustShowAdMob)
    {
        bool retVal = false;
        if (mustShowAdMob && availableAdMobAd != null && availableAdMobAd.Loaded)
        {
            consecutiveImpressionsAppodeal = 0;
            consecutiveImpressionsAdMob++;

            FMTAdMobInterstitial showingAd = availableAdMobAd;
            // Cleared before Show, so this ad is not offered again even if showing fails.
            availableAdMobAd = null;

            retVal = showingAd.Show();
        }
        else if (appodealInterstitial.Loaded)
        {
            consecutiveImpressionsAdMob = 0;
            consecutiveImpressionsAppodeal++;

            retVal = appodealInterstitial.ShowInterstitial();
        }

        return retVal;
    }

    private void OnReceiveAppodealAd()
    {
        consecutiveImpressionsAdMob = 0;
        // Appodeal's eCPM becomes the floor the next AdMob waterfall must reach.
        adMobTargetEcpm = appodealInterstitial.Ecpm;
        if (availableAdMobAd == null)
        {
            adMobAdBidder.LoadNewAd(adMobTargetEcpm);
        }
    }

    private void OnReceiveAdMobAd(FMTAdMobInterstitial ad)
    {
        consecutiveImpressionsAppodeal = 0;
        availableAdMobAd = ad;
    }

    /// <summary>
    /// The fallback bypasses selection and counters and is shown as soon as it arrives.
    /// </summary>
    private void OnReceiveAdMobFallback(FMTAdMobInterstitial ad)
    {
        ad.Show();
    }

    private void OnAdPresented()
    {
        QuaneRioEventManager.GetInstance().oII();
        if(onFullScreenAdShow != null)
        {
            onFullScreenAdShow();
        }
    }

    private void OnAdDismissed()
    {
        QuaneRioEventManager.GetInstance().oCFSB();
        // Every dismissal, including the timeout report, starts a new AdMob waterfall, but only
        // when Appodeal has an ad loaded and no AdMob ad is waiting.
        if (appodealInterstitial.Loaded && availableAdMobAd == null)
        {
            adMobAdBidder.LoadNewAd(adMobTargetEcpm);
        }
    }

    private void OnAdClicked()
    {
        QuaneRioEventManager.GetInstance().oCI();
    }
}
