/*
 * Keeps one AdMob medium-rectangle BannerView loaded in the background, created hidden. Load
 * issues a request only if 60 s have passed since the last load (or a request is in flight) and
 * the request controller allows it. Otherwise it retries after 10 s through a coroutine, as it
 * also does after a load failure. Hiding triggers a reload attempt, so the ad can refresh between
 * displays.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class FMTMediumRect
{
    private const float TRY_AGAIN_TIME_IN_SECONDS = 10f;
    private const int MINIMUM_REFRESH_TIME_IN_SECONDS = 60;

    public bool Loaded { get; private set; }

	private BannerView bannerView;

    private bool isLoading;
    /// <summary>
    /// DateTime.MinValue makes the first age check pass.
    /// </summary>
    private DateTime lastReceivedTime;

    private System.Collections.IEnumerator tryAgainTimer;

    public FMTMediumRect(String adUnitId)
	{
        Loaded = false;
        isLoading = false;
        lastReceivedTime = DateTime.MinValue;
        bannerView = new BannerView(adUnitId, AdSize.MediumRectangle, 0, 0);

        bannerView.OnAdLoaded += HandleOnAdLoaded;
        bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        
        bannerView.Hide();
        Load();
	}

    /// <summary>
    /// Positions and shows the view without checking Loaded.
    /// </summary>
    public void Show(int x, int y)
    {
        bannerView.SetPosition(x, y);
        bannerView.Show();
    }

    public void Hide()
    {
        bannerView.Hide();
        Load();
    }

    private void Load()
    {
        StopTryAgainTimer();

        if (CanRefreshAd())
        {
            isLoading = true;
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }
        else
        {
            StartTryAgainTimer();
        }
    }

    private void StartTryAgainTimer()
    {
        StopTryAgainTimer();
        tryAgainTimer = TryAgainCoroutine(TRY_AGAIN_TIME_IN_SECONDS);
        FMThreadManager.RunOnMainThread(tryAgainTimer);
    }

    private void StopTryAgainTimer()
    {
        if (tryAgainTimer != null)
        {
            FMThreadManager.StopRunningOnMainThread(tryAgainTimer);
            tryAgainTimer = null;
        }
    }

    private bool CanRefreshAd()
    {
        bool canRefresh = true;

        // While a request is in flight the age rule is skipped, so only the controller can refuse.
        if (!isLoading)
        {
            DateTime now = System.DateTime.UtcNow;
            // Example: last load 45 s ago gives false and a retry at 55 s, also false; the retry
            // at 65 s passes.
            canRefresh = ((now - lastReceivedTime).TotalSeconds >= MINIMUM_REFRESH_TIME_IN_SECONDS);
        }

        if (canRefresh)
        {
            canRefresh = FMTAdmobRequestController.GetInstance().CanRequestNewAd(FMAdType.MEDIUM_RECT);
        }

        return canRefresh;
    }

    #region AdMob events

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        Loaded = true;
        isLoading = false;
        // UTC keeps the age check free of local clock shifts.
        lastReceivedTime = DateTime.UtcNow;
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        isLoading = false;
        StartTryAgainTimer();
    }

    #endregion

    #region Timers

    public System.Collections.IEnumerator TryAgainCoroutine(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Load();
    }

    #endregion

}
