using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

/// <summary>
/// FMT ad mob interstitial class
/// </summary>
public class FMTAdMobInterstitial
{
    private Action<FMTAdMobInterstitial> onReceivedAd;
    private Action<FMTAdMobInterstitial> onFailToReceiveAd;
	private Action onPresentAd;
	private Action onDismissAd;
	private Action onClickAd;
    private InterstitialAd interstitial;

    private FMTAdMobInterstitial()
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FMTAdMobInterstitial"/> class.
    /// </summary>
    /// <param name="ecpmFloor">Ecpm floor.</param>
    /// <param name="adUnitId">Ad unit identifier.</param>
    /// <param name="onAdReceivedAction">On ad received action.</param>
    /// <param name="onFailToReceiveAdAction">On fail to receive ad action.</param>
    /// <param name="onPresentAdAction">On present ad action.</param>
    /// <param name="onDismissAdAction">On dismiss ad action.</param>
    /// <param name="onClickAdAction">On click ad action.</param>
    public FMTAdMobInterstitial(double ecpmFloor, string adUnitId, Action<FMTAdMobInterstitial> onAdReceivedAction, Action<FMTAdMobInterstitial> onFailToReceiveAdAction, Action onPresentAdAction, Action onDismissAdAction, Action onClickAdAction)
    {
        // The floor price is stored as Ecpm and never changes; the bidder orders units by it.
        Ecpm = ecpmFloor;
        onReceivedAd = onAdReceivedAction;
        onFailToReceiveAd = onFailToReceiveAdAction;
		onPresentAd = onPresentAdAction;
		onDismissAd = onDismissAdAction;
		onClickAd = onClickAdAction;

        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitial.OnAdOpening += HandleOnAdOpened;
        interstitial.OnAdClosed += HandleOnAdClosed;
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
	}

	/// <summary>
	/// Gets the ecpm.
	/// </summary>
	public double Ecpm { get; private set; }

	/// <summary>
	/// Gets a value indicating whether this <see cref="FMTAdMobInterstitial"/> is loaded.
	/// </summary>
	/// <value><c>true</c> if loaded; otherwise, <c>false</c>.</value>
	public bool Loaded { get; private set; }

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="FMTAdMobInterstitial"/> is fixed.
	/// </summary>
	/// <value><c>true</c> if fixed; otherwise, <c>false</c>.</value>
	public bool Fixed { get; set; }

    /// <summary>
    /// Show this instance.
    /// </summary>
    public bool Show()
    {
        bool succeed = false;
        // Asks the ad library directly, so it works even when Loaded was never set.
        if (interstitial.IsLoaded())
        {
            // Cleared before showing, since one load allows one display.
            Loaded = false;
            succeed = true;
            interstitial.Show();
        }
        return succeed;
    }

    /// <summary>
    /// Preload this instance.
    /// </summary>
    public bool Preload()
    {
        bool succeed = false;
        // An ad already held replays the received callback but returns false, since no new request
        // was made.
        if (interstitial.IsLoaded())
        {
            Loaded = true;
            if (onReceivedAd != null)
            {
                FMThreadManager.RunOnMainThread(() =>
                {
                    onReceivedAd(this);
                });
            }
        }
        else if (FMTAdmobRequestController.GetInstance().CanRequestNewAd(FMAdType.INTERSTITIAL))
        {
            AdRequest requestInterstitial = new AdRequest.Builder().Build();
            interstitial.LoadAd(requestInterstitial);
            succeed = true;
        }

        return succeed;
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        Loaded = true;

        if (onReceivedAd != null)
        {
            FMThreadManager.RunOnMainThread(() =>
            {
                onReceivedAd(this);
            });
        }
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (onFailToReceiveAd != null)
        {
            FMThreadManager.RunOnMainThread(() =>
            {
                onFailToReceiveAd(this);
            });
        }
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
		if (onPresentAd != null)
		{
			// Ad library events may arrive off the main thread, so every callback is posted to it.
			FMThreadManager.RunOnMainThread(onPresentAd);
		}
	}

    public void HandleOnAdClosed(object sender, EventArgs args)
    {
		if (onDismissAd != null)
		{
			FMThreadManager.RunOnMainThread(onDismissAd);
		}
	}

	/// <summary>
	/// Leaving the application is reported to the caller as a click.
	/// </summary>
	public void HandleOnAdLeavingApplication(object sender, EventArgs args)
	{
		if (onClickAd != null)
		{
			FMThreadManager.RunOnMainThread(onClickAd);
		}
	}
}
