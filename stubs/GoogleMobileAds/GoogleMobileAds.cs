// Stand-in for the Google Mobile Ads (AdMob) Unity plugin: requests load on a later frame, a shown interstitial opens and closes on later frames; calls are logged as [ads].
using System;
using StandIns;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        /// <summary>Full screen width, height by screen size (0 stands for "chosen by the SDK").</summary>
        public static readonly AdSize SmartBanner = new AdSize(0, 0);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public override string ToString() { return Width == 0 ? "smart" : Width + "x" + Height; }
    }

    public enum AdPosition
    {
        Bottom
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        readonly string name;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            name = "AdMob banner " + adSize + " " + adUnitId;
            Debug.Log("[ads] " + name + " created at " + position);
        }

        public BannerView(string adUnitId, AdSize adSize, int x, int y)
        {
            name = "AdMob banner " + adSize + " " + adUnitId;
            Debug.Log("[ads] " + name + " created at " + x + "," + y);
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("[ads] " + name + " LoadAd");
            // Every request here loads one frame later, so OnAdFailedToLoad and OnAdOpening are
            // never raised, unlike the SDK, where a request can fail and tapping a banner opens
            // the ad.
            Later.Run(1, () =>
            {
                Debug.Log("[ads] " + name + " loaded");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Show() { Debug.Log("[ads] " + name + " Show"); }

        public void Hide() { Debug.Log("[ads] " + name + " Hide"); }

        public void SetPosition(int x, int y) { Debug.Log("[ads] " + name + " SetPosition " + x + "," + y); }
    }

    public class InterstitialAd
    {
        readonly string name;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
            name = "AdMob interstitial " + adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("[ads] " + name + " LoadAd");
            // Loading always succeeds here as well, so OnAdFailedToLoad and OnAdLeavingApplication
            // are never raised, unlike the SDK, where a load can fail and tapping an ad can take
            // the user out of the app.
            Later.Run(1, () =>
            {
                loaded = true;
                Debug.Log("[ads] " + name + " loaded");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return loaded; }

        /// <summary>Shows a loaded ad once: it opens on the next frame and closes on the one after.</summary>
        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("[ads] " + name + " Show: not loaded");
                return;
            }
            loaded = false;
            Debug.Log("[ads] " + name + " Show");
            Later.Run(1, () =>
            {
                Debug.Log("[ads] " + name + " shown");
                OnAdOpening?.Invoke(this, EventArgs.Empty);
            });
            Later.Run(2, () =>
            {
                Debug.Log("[ads] " + name + " closed");
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
