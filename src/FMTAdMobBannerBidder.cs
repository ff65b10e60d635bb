/*
 * Picks and loads banner ad units in Ecpm order, requesting them one at a time until one succeeds.
 * The constructor turns the waterfall data into a price-sorted pool of FMTAdMobBanner objects plus
 * an optional fallback unit, all wired to this bidder's receive and fail handlers. LoadNewAd and
 * LoadNewAnyPriceAd build a per-run list from that pool and start stepping through it on the main
 * thread. Each banner's callback either ends the run through onAdReceived or moves to the next
 * index. The isWaterfallRunning flag is shared state: it blocks a second run and makes late
 * callbacks do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// FMT ad mob banner bidder class
/// </summary>
public class FMTAdMobBannerBidder
{
    private Action<FMTAdMobBanner> onAdReceived;
    private Action onAnyPriceAdFailToReceive;

    /// <summary>
    /// Every configured banner, built once in the constructor and sorted highest Ecpm first; the
    /// build loops rely on that order to stop early or to walk from the cheapest end.
    /// </summary>
    private List<FMTAdMobBanner> availableAds;
    private List<FMTAdMobBanner> waterfallAds;

    /// <summary>
    /// Kept out of availableAds, so it can only be tried in an any-price run, where its Ecpm of 0
    /// normally sorts it last.
    /// </summary>
    private FMTAdMobBanner fallbackAd;
    /// <summary>
    /// Skipped both when a list is built and when it is loaded.
    /// </summary>
    private FMTAdMobBanner ignoredAd;

    private bool isWaterfallRunning;
    private int waterfallIndex;

    private FMTAdMobBannerBidder()
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FMTAdMobBannerBidder"/> class.
    /// </summary>
    /// <param name="waterfallData">Waterfall data.</param>
    /// <param name="onAdReceivedAction">On ad received action.</param>
    public FMTAdMobBannerBidder(FMTWaterfallData waterfallData, Action<FMTAdMobBanner> onAdReceivedAction, Action onAnyPriceAdFailToReceiveAction)
    {
        onAdReceived = onAdReceivedAction;
        onAnyPriceAdFailToReceive = onAnyPriceAdFailToReceiveAction;
        waterfallIndex = 0;
        isWaterfallRunning = false;

        CreateWaterfall(waterfallData);

        DebugLogWaterfall(availableAds);
    }

    /// <summary>
    /// Load new banner with specific target Ecpm and ignored ad.
    /// </summary>
    /// <param name="targetEcpm">Target ecpm.</param>
    /// <param name="_ignoredAd">This one</param>
    public void LoadNewAd(double targetEcpm, FMTAdMobBanner _ignoredAd)
    {
        // A call made while a run is active is dropped, not queued, so the caller gets no callback
        // for it.
        if (!isWaterfallRunning)
        {
            ignoredAd = _ignoredAd;
            CreateWaterfall(targetEcpm);
            StartWaterfall();
        }
    }

    /// <summary>
    /// Load new any price ad.
    /// </summary>
    /// <param name="_ignoredAd">Ignored ad.</param>
    public void LoadNewAnyPriceAd(FMTAdMobBanner _ignoredAd)
    {
        if (!isWaterfallRunning)
        {
            ignoredAd = _ignoredAd;
            CreateAnyPriceWaterafll();
            StartWaterfall();
        }
    }

    private void StartWaterfall()
    {
        isWaterfallRunning = true;
        waterfallIndex = 0;
        FMThreadManager.RunOnMainThread(TryLoadingCurrentWaterfallIndex);
    }

    private void TryLoadingCurrentWaterfallIndex()
    {
        if (isWaterfallRunning)
        {
            // Running past the end, or reaching a null slot, ends the run without calling
            // onAdReceived or onAnyPriceAdFailToReceive.
            if (waterfallIndex < waterfallAds.Count && waterfallAds[waterfallIndex] != null)
            {
                FMTAdMobBanner currentBanner = waterfallAds[waterfallIndex];
                // Load returns false when the request controller refuses a new banner request, so
                // that unit is skipped at once. When it returns true, the run waits for the
                // banner's own receive or fail callback; an already-loaded banner fires its
                // receive callback straight away.
                if (currentBanner == ignoredAd || !currentBanner.Load())
                {
                    waterfallIndex++;
                    FMThreadManager.RunOnMainThread(TryLoadingCurrentWaterfallIndex);
                }
            }
            else
            {
                waterfallIndex = 0;
                isWaterfallRunning = false;
            }
        }
    }

    private void CreateWaterfall(double targetEcpm)
    {
        waterfallAds.Clear();
        if (availableAds.Count > 0)
        {
            int adsToLoop = FMTAdmobRequestController.GetInstance().MaxRequestsUntilTimeout;
            // Because availableAds is sorted highest first, the break at the first banner below
            // target ends this walk. Only Fixed banners join here, capped at
            // MaxRequestsUntilTimeout; the cap is checked after adding, so a limit of zero or less
            // still admits one.
            foreach (FMTAdMobBanner banner in availableAds)
            {
                if (banner.Ecpm < targetEcpm)
                {
                    break;
                }

                if (banner.Fixed && banner != ignoredAd && !waterfallAds.Contains(banner))
                {
                    waterfallAds.Add(banner);
                    adsToLoop--;
                    if (adsToLoop <= 0)
                    {
                        break;
                    }
                }
            }

            // Fills the shortfall from the cheapest end upward with banners strictly above target,
            // Fixed or not. Example: target 2.0, two consecutive requests, Fixed A at 5.0 and
            // plain B 3.0, C 2.0, D 1.0. The first loop takes A; this loop skips D and C (2.0 is
            // not above 2.0) and takes B, giving A, B.
            if (waterfallAds.Count < FMTAdmobRequestController.GetInstance().GetNumConsecutiveRequests(FMAdType.BANNER))
            {
                adsToLoop = FMTAdmobRequestController.GetInstance().GetNumConsecutiveRequests(FMAdType.BANNER) - waterfallAds.Count;
                for (int i = availableAds.Count - 1; i >= 0; i--)
                {
                    FMTAdMobBanner banner = availableAds[i];
                    if (banner.Ecpm > targetEcpm && banner != ignoredAd && !waterfallAds.Contains(banner))
                    {
                        waterfallAds.Add(banner);
                        adsToLoop--;
                        if (adsToLoop <= 0)
                        {
                            break;
                        }
                    }
                }
                SortWaterfall(waterfallAds);
            }
            else
            {
                // Trims the excess alternately from the top and the bottom of the sorted list.
                // With five entries and a limit of two, the three removals take the highest, then
                // the lowest, then the new highest.
                int adsToRemove = waterfallAds.Count - FMTAdmobRequestController.GetInstance().GetNumConsecutiveRequests(FMAdType.BANNER);
                if (adsToRemove > 0)
                {
                    SortWaterfall(waterfallAds);
                    for (int i = 0; i < adsToRemove; i++)
                    {
                        if (waterfallAds.Count > 0)
                        {
                            if (i % 2 == 0)
                            {
                                waterfallAds.RemoveAt(0);
                            }
                            else
                            {
                                waterfallAds.RemoveAt(waterfallAds.Count - 1);
                            }
                        }
                    }
                }
            }
        }
        // Leaves the list highest Ecpm first, which is the order TryLoadingCurrentWaterfallIndex
        // loads in.
        SortWaterfall(waterfallAds);
        DebugLogWaterfall(waterfallAds);
    }

    /// <summary>
    /// Builds a list with no price floor. It is seeded with the fallback if one exists, otherwise
    /// with the cheapest banner that is not ignored. Fixed banners are then added from the top,
    /// with one slot of MaxRequestsUntilTimeout already spent on the seed.
    /// </summary>
    private void CreateAnyPriceWaterafll()
    {
        waterfallAds.Clear();

        if (availableAds.Count > 0)
        {
            if (fallbackAd != null)
            {
                waterfallAds.Add(fallbackAd);
            }
            else
            {
                for (int i = availableAds.Count - 1; i >= 0; i--)
                {
                    FMTAdMobBanner banner = availableAds[i];
                    if (banner != ignoredAd && !waterfallAds.Contains(banner))
                    {
                        waterfallAds.Add(banner);
                        break;
                    }
                }
            }

            int adsToLoop = FMTAdmobRequestController.GetInstance().MaxRequestsUntilTimeout - 1;
            foreach (FMTAdMobBanner banner in availableAds)
            {
                if (banner.Fixed && banner != ignoredAd && !waterfallAds.Contains(banner))
                {
                    waterfallAds.Add(banner);
                    adsToLoop--;
                    if (adsToLoop <= 0)
                    {
                        break;
                    }
                }
            }

            if (waterfallAds.Count < FMTAdmobRequestController.GetInstance().GetNumConsecutiveRequests(FMAdType.BANNER))
            {
                adsToLoop = FMTAdmobRequestController.GetInstance().GetNumConsecutiveRequests(FMAdType.BANNER) - waterfallAds.Count;
                for (int i = availableAds.Count - 1; i >= 0; i--)
                {
                    FMTAdMobBanner banner = availableAds[i];
                    // Unlike the targeted list, this fill takes banners of any price.
                    if (banner != ignoredAd && !waterfallAds.Contains(banner))
                    {
                        waterfallAds.Add(banner);
                        adsToLoop--;
                        if (adsToLoop <= 0)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                int adsToRemove = waterfallAds.Count - FMTAdmobRequestController.GetInstance().GetNumConsecutiveRequests(FMAdType.BANNER);
                if (adsToRemove > 0)
                {
                    // Removing only from the front drops the highest-priced entries first and
                    // keeps the cheap seed at the back for as long as possible.
                    SortWaterfall(waterfallAds);
                    for (int i = 0; i < adsToRemove; i++)
                    {
                        if (waterfallAds.Count > 0)
                        {
                            waterfallAds.RemoveAt(0);
                        }
                    }
                }
            }
        }
        // After sorting, the fallback normally sits last. Its failure in OnFailToReceiveBanner
        // therefore comes after every earlier entry has failed or been skipped.
        SortWaterfall(waterfallAds);
        DebugLogWaterfall(waterfallAds);
    }

    private void OnReceiveBanner(FMTAdMobBanner banner)
    {
        // Only the first success of a run is reported. Clearing the flag makes any later callbacks
        // do nothing.
        if (isWaterfallRunning)
        {
            isWaterfallRunning = false;
            if (onAdReceived != null)
            {
                FMThreadManager.RunOnMainThread(() =>
                {
                    onAdReceived(banner);
                });
            }
        }
    }

    private void OnFailToReceiveBanner(FMTAdMobBanner banner)
    {
        if (isWaterfallRunning)
        {
            // A failing fallback ends an any-price run and reports it, while any other failure
            // moves on to the next index.
            if (fallbackAd != null && fallbackAd == banner)
            {
                isWaterfallRunning = false;
                if (onAnyPriceAdFailToReceive != null)
                {
                    FMThreadManager.RunOnMainThread(onAnyPriceAdFailToReceive);
                }
            }
            else
            {
                waterfallIndex++;
                FMThreadManager.RunOnMainThread(TryLoadingCurrentWaterfallIndex);
            }
        }
    }

    private void CreateWaterfall(FMTWaterfallData waterfallData)
    {
        availableAds = new List<FMTAdMobBanner>();
        waterfallAds = new List<FMTAdMobBanner>();

        foreach (FMTAdUnitData data in waterfallData.floorPriceTags)
        {
            // Each banner reports through this bidder's handlers, so its callbacks drive the
            // waterfall index.
            FMTAdMobBanner banner = new FMTAdMobBanner(data.floorPrice, data.tag, OnReceiveBanner, OnFailToReceiveBanner);
            banner.Fixed = data.isFixed;
            availableAds.Add(banner);
        }

        if (!string.IsNullOrEmpty(waterfallData.fallbackTag))
        {
            fallbackAd = new FMTAdMobBanner(0, waterfallData.fallbackTag, OnReceiveBanner, OnFailToReceiveBanner);
        }

        SortWaterfall(availableAds);
    }

    private void SortWaterfall(List<FMTAdMobBanner> waterfall)
    {
        // Comparing y to x sorts by descending Ecpm. List.Sort is not stable, so banners with
        // equal Ecpm may change order between sorts.
        waterfall.Sort((x, y) => y.Ecpm.CompareTo(x.Ecpm));
    }

    private void DebugLogWaterfall(List<FMTAdMobBanner> waterfall)
    {
    }
}
