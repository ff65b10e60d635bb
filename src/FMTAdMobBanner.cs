using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// FMT ad mob banner class
/// </summary>
public class FMTAdMobBanner
{
    private Action<FMTAdMobBanner> onReceivedAd;
    private Action<FMTAdMobBanner> onFailToReceiveAd;

    private BannerView bannerView;

    private FMTAdMobBanner()
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FMTAdMobBanner"/> class.
    /// </summary>
    /// <param name="ecpmFloor">Ecpm floor.</param>
    /// <param name="adUnitId">Ad unit identifier.</param>
    /// <param name="onReceivedAdAction">On received ad action.</param>
    /// <param name="onFailToReceiveAdAction">On fail to receive ad action.</param>
    public FMTAdMobBanner(double ecpmFloor, string adUnitId, Action<FMTAdMobBanner> onReceivedAdAction, Action<FMTAdMobBanner> onFailToReceiveAdAction)
    {
        Ecpm = ecpmFloor;
        onReceivedAd = onReceivedAdAction;
        onFailToReceiveAd = onFailToReceiveAdAction;

        Visible = false;
        Loaded = false;

        // Smart banner at the bottom edge, hidden at once so loading never shows it before Show is
        // called.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        bannerView.OnAdLoaded += HandleOnAdLoaded;
        bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        bannerView.OnAdOpening += HandleOnAdOpened;

        bannerView.Hide();
    }

    /// <summary>
    /// Gets the ecpm.
    /// </summary>
    public double Ecpm { get; private set; }
    /// <summary>
    /// Gets a value indicating whether this <see cref="FMTAdMobBanner"/> is visible.
    /// </summary>
    /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
    public bool Visible {
        // Set true only by Show and false by Hide; HandleOnAdLoaded uses it to keep a background
        // load hidden.
        get; private set;
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="FMTAdMobBanner"/> is loaded.
    /// </summary>
    /// <value><c>true</c> if loaded; otherwise, <c>false</c>.</value>
    public bool Loaded { get; private set; }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="FMTAdMobBanner"/> is fixed.
    /// </summary>
    /// <value><c>true</c> if fixed; otherwise, <c>false</c>.</value>
    public bool Fixed { get; set; }

    /// <summary>
    /// Load this ad.
    /// </summary>
    public bool Load()
    {
        bool succeed = false;
        // An already loaded banner skips a new request and replays the received callback, so the
        // bidder treats it as a fresh fill.
        if (!Loaded)
        {
            // Returns false when the request controller refuses, which makes the bidder move to
            // the next unit.
            if (FMTAdmobRequestController.GetInstance().CanRequestNewAd(FMAdType.BANNER))
            {
                AdRequest requestBanner = new AdRequest.Builder().Build();
                bannerView.LoadAd(requestBanner);
                succeed = true;
            }
        }
        else
        {
            succeed = true;
            if (onReceivedAd != null)
            {
                FMThreadManager.RunOnMainThread(() =>
                {
                    onReceivedAd(this);
                });
            }
        }

        return succeed;
    }

    /// <summary>
    /// Show this instance.
    /// </summary>
    public void Show()
    {
        if (!Visible)
        {
            Visible = true;
            // Showing uses up the loaded ad, so the next Load makes a new request.
            Loaded = false;
            bannerView.Show();
            FMThreadManager.RunOnMainThread(() =>
            {
                QuaneRioEventManager.GetInstance().oIB();
            });
            // Counted once per hidden-to-visible change; calling Show again while visible counts
            // nothing.
            FMTAdmobRequestController.GetInstance().RegisterImpression(FMAdType.BANNER);
        }
    }
    public void Hide()
    {
        Visible = false;
        bannerView.Hide();
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        // A fill that arrives while not visible is hidden again, since the ad library may display
        // a banner as it loads.
        if (!Visible)
        {
            bannerView.Hide();
        }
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
            // Failure details in args are dropped; the bidder only needs to know which unit
            // failed.
            FMThreadManager.RunOnMainThread(() =>
            {
                onFailToReceiveAd(this);
            });
        }
    }

    public void HandleOnAdOpened(object sender, EventArgs args)
    {
        FMThreadManager.RunOnMainThread(() =>
        {
            QuaneRioEventManager.GetInstance().oCB();
        });
    }
}
