/*
 * Decides which banner is on screen, switching between one Appodeal banner and AdMob banners from
 * FMTAdMobBannerBidder. The Appodeal banner's latest eCPM is the AdMob bid target. A ready AdMob
 * banner waits in availableAdMobBanner and moves to adMobBannerOnScreen when shown, after which a
 * replacement is requested. Coroutine timers drive rotation: 15 s of AdMob screen time, or an 18 s
 * forced refresh while Appodeal shows. Choices favour the higher eCPM but cap each network at two
 * consecutive impressions. Consent and ad-removal events hide and restore the banner.
 */
using UnityEngine;

public class FMTBanner
{
    private static float DEFAULT_REFRESH_TIME_IN_SECONDS = 15;
    private static float DEFAULT_FORCED_REFRESH_TIME_IN_SECONDS = 18;
    private static int DEFAULT_MAX_CONSECUTIVE_IMPRESSIONS = 2;

    private FMTAppodealBanner appodealBanner;

    private FMTAdMobBanner availableAdMobBanner;
    private FMTAdMobBanner adMobBannerOnScreen;
    private FMTAdMobBannerBidder adMobBannerBidder;
    private double adMobTargetEcpm;

    public bool Visible { get; private set; }

    /// <summary>
    /// True means the next AdMob banner received is shown at once; starts true and is cleared by
    /// any ShowAd made while visible.
    /// </summary>
    private bool mustShowAdMobImmediatly;

    private System.Collections.IEnumerator appodealForcedRefreshTimer;
    private System.Collections.IEnumerator adMobScreenTimeTimer;

    private int consecutiveImpressionsAdMob;
    private int consecutiveImpressionsAppodeal;

    /// <summary>
    /// Set only when consent removal hid a visible banner, so consent given restores visibility
    /// only in that case.
    /// </summary>
    private bool isAutomaticallyHiddenByGDPR;

    public FMTBanner(FMTWaterfallData waterfallData)
    {
        mustShowAdMobImmediatly = true;

        appodealBanner = new FMTAppodealBanner(OnReceiveAppodealBanner);
        adMobBannerBidder = new FMTAdMobBannerBidder(waterfallData, OnReceiveAdMobBanner, OnAnyPriceAdMobBannerFail);
        // Initial any-price request; availableAdMobBanner is still null here.
        adMobBannerBidder.LoadNewAnyPriceAd(availableAdMobBanner);
        QuaneRioEventManager.onGDPRConsentGiven += OnGDPRConsentGiven;
        QuaneRioEventManager.onGDPRConsentRemoved += OnGDPRConsentRemoved;
        QuaneRioEventManager.onAdRemoved += OnAdsRemoved;
    }

    public void SetBannerVisibility(bool isVisible)
    {
        // Visibility goes to whichever network owns the screen, AdMob if a banner is on screen and
        // Appodeal otherwise, and that network's own timer is restarted or stopped.
        if (adMobBannerOnScreen != null)
        {
            if (isVisible)
            {
                Visible = true;
                adMobBannerOnScreen.Show();
                ScheduleAdMobScreenTimeTimer();
            }
            else
            {
                Visible = false;
                adMobBannerOnScreen.Hide();
                StopAdMobScreenTimeTimer();
            }
        }
        else
        {
            if (isVisible)
            {
                Visible = true;
                appodealBanner.Show();
                ScheduleAppodealForcedRefreshTimer();
            }
            else
            {
                Visible = false;
                appodealBanner.Hide();
                StopAppodealForcedRefreshTimer();
            }
        }
    }

    /// <summary>
    /// Example: AdMob shown twice in a row gives Appodeal whatever the eCPMs; Appodeal twice with
    /// an AdMob banner ready gives AdMob; otherwise AdMob wins only on strictly higher eCPM, so 1.2
    /// against 1.2 gives Appodeal.
    /// </summary>
    private void DisplayAdWithBiggestEcpm()
    {
        if (consecutiveImpressionsAdMob >= DEFAULT_MAX_CONSECUTIVE_IMPRESSIONS)
        {
            ShowAd(false);
        }
        else if (availableAdMobBanner != null && consecutiveImpressionsAppodeal >= DEFAULT_MAX_CONSECUTIVE_IMPRESSIONS)
        {
            ShowAd(true);
        }
        else if (availableAdMobBanner != null && availableAdMobBanner.Ecpm > appodealBanner.Ecpm)
        {
            ShowAd(true);
        }
        else
        {
            ShowAd(false);
        }
    }

    private void ShowAd(bool mustShowAdMob)
    {
        // When hidden nothing changes: counters, flags and any waiting AdMob banner stay as they
        // are.
        if(Visible)
        {
            mustShowAdMobImmediatly = false;
            if (mustShowAdMob && availableAdMobBanner != null)
            {
                consecutiveImpressionsAppodeal = 0;
                consecutiveImpressionsAdMob++;

                // The old banner is hidden only if it is a different object from the one about to
                // show.
                if(adMobBannerOnScreen != null && adMobBannerOnScreen != availableAdMobBanner)
                {
                    adMobBannerOnScreen.Hide();
                }

                adMobBannerOnScreen = availableAdMobBanner;
                // Cleared so the same banner is never shown twice; the bidder is then asked for a
                // replacement at the current target.
                availableAdMobBanner = null;
                appodealBanner.Hide();
                StopAppodealForcedRefreshTimer();
                adMobBannerOnScreen.Show();
                adMobBannerBidder.LoadNewAd(adMobTargetEcpm, adMobBannerOnScreen);

                ScheduleAdMobScreenTimeTimer();
            }
            else
            {
                consecutiveImpressionsAdMob = 0;
                consecutiveImpressionsAppodeal++;

                // Switching to Appodeal drops the on-screen AdMob reference, so
                // SetBannerVisibility afterwards targets Appodeal.
                if(adMobBannerOnScreen != null)
                {
                    adMobBannerOnScreen.Hide();
                    adMobBannerOnScreen = null;
                }
                appodealBanner.Show();

                ScheduleAppodealForcedRefreshTimer();
            }
        }
    }

    private void OnGDPRConsentGiven()
    {
        if (isAutomaticallyHiddenByGDPR)
        {
            isAutomaticallyHiddenByGDPR = false;
            SetBannerVisibility(true);
        }
    }

    private void OnGDPRConsentRemoved()
    {
        if (Visible)
        {
            isAutomaticallyHiddenByGDPR = true;
            SetBannerVisibility(false);
        }
    }

    /// <summary>
    /// Clears the consent flag so a later consent event does not bring the banner back.
    /// </summary>
    private void OnAdsRemoved()
    {
        isAutomaticallyHiddenByGDPR = false;
        SetBannerVisibility(false);
    }

    #region Events

    /// <summary>
    /// Resets the AdMob streak and updates the target, but only changes the screen when no AdMob
    /// banner is on it; an AdMob banner keeps the screen until its timer ends.
    /// </summary>
    private void OnReceiveAppodealBanner()
    {
        consecutiveImpressionsAdMob = 0;
        if (Visible)
        {
            // ShowAd below schedules a fresh timer again when the banner is visible.
            StopAppodealForcedRefreshTimer();
        }
        adMobTargetEcpm = appodealBanner.Ecpm;

        if (adMobBannerOnScreen == null)
        {
            if (availableAdMobBanner != null)
            {
                DisplayAdWithBiggestEcpm();
            }
            else
            {
                ShowAd(false);
                // adMobBannerOnScreen is null at this point, since ShowAd(false) clears it.
                adMobBannerBidder.LoadNewAd(adMobTargetEcpm, adMobBannerOnScreen);
            }
        }
    }

    private void OnReceiveAdMobBanner(FMTAdMobBanner banner)
    {
        consecutiveImpressionsAppodeal = 0;
        availableAdMobBanner = banner;

        if (mustShowAdMobImmediatly)
        {
            ShowAd(true);
        }
    }

    /// <summary>
    /// When the any-price request fails, Appodeal fills the slot.
    /// </summary>
    private void OnAnyPriceAdMobBannerFail()
    {
        ShowAd(false);
    }

    private void OnAdMobScreenTimeOverEvent()
    {
        if (availableAdMobBanner != null)
        {
            DisplayAdWithBiggestEcpm();
        }
        else
        {
            ShowAd(false);
        }
    }

    /// <summary>
    /// After 18 s of Appodeal, a ready AdMob banner takes over; otherwise the next AdMob banner
    /// received is set to show on arrival and an any-price ad is requested.
    /// </summary>
    private void OnForcedRefreshEvent()
    {
        if (availableAdMobBanner != null)
        {
            ShowAd(true);
        }
        else
        {
            //Schedule AdMob banner to be display next time
            mustShowAdMobImmediatly = true;
            adMobBannerBidder.LoadNewAnyPriceAd(availableAdMobBanner);
        }
    }

    #endregion


    #region Timers

    private void ScheduleAppodealForcedRefreshTimer()
    {
        // Stopping first keeps at most one timer of each kind running.
        StopAppodealForcedRefreshTimer();
        appodealForcedRefreshTimer = AppodealForcedRefreshCoroutine(DEFAULT_FORCED_REFRESH_TIME_IN_SECONDS);
        FMThreadManager.RunOnMainThread(appodealForcedRefreshTimer);
    }

    private void StopAppodealForcedRefreshTimer()
    {
        if (appodealForcedRefreshTimer != null)
        {
            FMThreadManager.StopRunningOnMainThread(appodealForcedRefreshTimer);
            appodealForcedRefreshTimer = null;
        }
    }

    public System.Collections.IEnumerator AppodealForcedRefreshCoroutine(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        OnForcedRefreshEvent();
    }

    private void ScheduleAdMobScreenTimeTimer()
    {
        StopAdMobScreenTimeTimer();
        adMobScreenTimeTimer = AdMobScreenTimeCoroutine(DEFAULT_REFRESH_TIME_IN_SECONDS);
        FMThreadManager.RunOnMainThread(adMobScreenTimeTimer);
    }

    private void StopAdMobScreenTimeTimer()
    {
        if (adMobScreenTimeTimer != null)
        {
            FMThreadManager.StopRunningOnMainThread(adMobScreenTimeTimer);
            adMobScreenTimeTimer = null;
        }
    }

    public System.Collections.IEnumerator AdMobScreenTimeCoroutine(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        OnAdMobScreenTimeOverEvent();
    }


    #endregion
}
