// Stand-in for the Appodeal Unity plugin: cached ads load on a later frame (a banner shown before then shows once loaded), a shown interstitial or rewarded video reports shown, then closed, on later frames; calls are logged as [ads].
using System.Collections.Generic;
using StandIns;
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IBannerAdListener
    {
        void onBannerLoaded(bool isPrecache);
        void onBannerFailedToLoad();
        void onBannerShown();
        void onBannerClicked();
        void onBannerExpired();
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
        void onInterstitialExpired();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool isPrecache);
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
        void onRewardedVideoExpired();
        void onRewardedVideoClicked();
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int BANNER = 4;
        public const int REWARDED_VIDEO = 128;

        /// <summary>
        /// A fixed eCPM for any loaded type, unlike the Appodeal SDK, which predicts the value from
        /// its networks.
        /// </summary>
        const double LoadedEcpm = 0.5;

        static readonly object gate = new object();
        static readonly HashSet<int> loaded = new HashSet<int>();
        static IBannerAdListener bannerListener;
        static IInterstitialAdListener interstitialListener;
        static IRewardedVideoAdListener rewardedVideoListener;
        static bool bannerShowPending;

        static readonly int[] Types = { INTERSTITIAL, BANNER, REWARDED_VIDEO };

        static string Name(int adTypes)
        {
            var names = new List<string>();
            if ((adTypes & INTERSTITIAL) != 0) names.Add("interstitial");
            if ((adTypes & BANNER) != 0) names.Add("banner");
            if ((adTypes & REWARDED_VIDEO) != 0) names.Add("rewarded video");
            return names.Count == 0 ? "none" : string.Join("+", names);
        }

        static bool IsLoaded(int type)
        {
            lock (gate) return loaded.Contains(type);
        }

        public static void disableLocationPermissionCheck() { Debug.Log("[ads] Appodeal disableLocationPermissionCheck"); }

        public static void disableWriteExternalStoragePermissionCheck() { Debug.Log("[ads] Appodeal disableWriteExternalStoragePermissionCheck"); }

        /// <summary>Starts the SDK; the given types are cached at once (Appodeal's auto-cache).</summary>
        public static void initialize(string appKey, int adTypes, bool hasConsent)
        {
            Debug.Log("[ads] Appodeal initialize " + appKey + " " + Name(adTypes) + " consent=" + hasConsent);
            // The appKey and hasConsent are only logged here, unlike the SDK, which uses them to
            // start its ad networks.
            cache(adTypes);
        }

        public static void setSegmentFilter(string name, string value) { Debug.Log("[ads] Appodeal setSegmentFilter " + name + "=" + value); }

        public static void setBannerCallbacks(IBannerAdListener listener) { bannerListener = listener; }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitialListener = listener; }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewardedVideoListener = listener; }

        /// <summary>Loads each given type; its loaded callback comes on the next frame.</summary>
        public static void cache(int adTypes)
        {
            Debug.Log("[ads] Appodeal cache " + Name(adTypes));
            foreach (int type in Types)
            {
                if ((adTypes & type) == 0) continue;
                // Each type loads one frame later and never fails, so no failure or expiry
                // callback is ever raised, unlike the SDK.
                Later.Run(1, () =>
                {
                    lock (gate) loaded.Add(type);
                    Debug.Log("[ads] Appodeal " + Name(type) + " loaded");
                    if (type == BANNER) bannerListener?.onBannerLoaded(false);
                    if (type == BANNER && bannerShowPending)
                    {
                        bannerShowPending = false;
                        show(BANNER);
                    }
                    else if (type == INTERSTITIAL) interstitialListener?.onInterstitialLoaded(false);
                    else if (type == REWARDED_VIDEO) rewardedVideoListener?.onRewardedVideoLoaded(false);
                });
            }
        }

        public static bool isLoaded(int adTypes)
        {
            foreach (int type in Types)
                if ((adTypes & type) != 0 && IsLoaded(type)) return true;
            return false;
        }

        public static bool canShow(int adTypes) { return isLoaded(adTypes); }

        public static double getPredictedEcpm(int adType) { return isLoaded(adType) ? LoadedEcpm : 0; }

        /// <summary>
        /// Shows the first loaded type. A banner reports shown and stays; an interstitial or
        /// rewarded video reports shown, then closed, and is cached again.
        /// </summary>
        public static bool show(int adTypes)
        {
            int type = 0;
            foreach (int t in Types)
            {
                if ((adTypes & t) != 0 && IsLoaded(t))
                {
                    type = t;
                    break;
                }
            }
            if (type == 0)
            {
                // A banner asked for before it has loaded is shown once it loads.
                if ((adTypes & BANNER) != 0) bannerShowPending = true;
                Debug.Log("[ads] Appodeal show " + Name(adTypes) + ": not loaded");
                return false;
            }
            Debug.Log("[ads] Appodeal show " + Name(type));
            if (type == BANNER)
            {
                Later.Run(1, () =>
                {
                    Debug.Log("[ads] Appodeal " + Name(type) + " shown");
                    bannerListener?.onBannerShown();
                });
                return true;
            }
            lock (gate) loaded.Remove(type);
            Later.Run(1, () =>
            {
                Debug.Log("[ads] Appodeal " + Name(type) + " shown");
                if (type == INTERSTITIAL) interstitialListener?.onInterstitialShown();
                else rewardedVideoListener?.onRewardedVideoShown();
            });
            // The ad closes by itself two frames after show, unlike the SDK, where it stays up
            // until the user closes it.
            Later.Run(2, () =>
            {
                Debug.Log("[ads] Appodeal " + Name(type) + " closed");
                if (type == INTERSTITIAL)
                {
                    interstitialListener?.onInterstitialClosed();
                }
                else
                {
                    // The video always counts as watched in full with amount 1, unlike the SDK,
                    // which takes the reward from server setup.
                    rewardedVideoListener?.onRewardedVideoFinished(1, "reward");
                    rewardedVideoListener?.onRewardedVideoClosed(true);
                }
                cache(type);
            });
            return true;
        }

        public static void hide(int adTypes)
        {
            if ((adTypes & BANNER) != 0) bannerShowPending = false;
            Debug.Log("[ads] Appodeal hide " + Name(adTypes));
        }
    }
}
