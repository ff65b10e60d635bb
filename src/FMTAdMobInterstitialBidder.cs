/*
 * Runs a waterfall of AdMob interstitial units sorted by descending eCPM. The constructor builds
 * every configured unit into availableAds, plus an optional fallback unit. Each LoadNewAd call
 * picks a subset near a target eCPM into waterfallAds and tries those units one at a time on the
 * main thread. A false Preload or a failure callback advances waterfallIndex to the next unit, and
 * the first received ad ends the run and is reported. isWaterfallRunning is shared by all these
 * paths, so only one run exists at a time and results arriving after it ends are ignored. The
 * fallback unit is loaded separately and reported through its own callback.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public class FMTAdMobInterstitialBidder
{
    /// <summary>
    /// Private so an instance can only be made with waterfall data and callbacks.
    /// </summary>
    private FMTAdMobInterstitialBidder()
    {
    }

    private Action<FMTAdMobInterstitial> onAdReceived;
    private Action<FMTAdMobInterstitial> onFallBackReceived;
    private Action onAdPresented;
    private Action onAdDismissed;
    private Action onAdClicked;

    /// <summary>
    /// Every configured unit, sorted by descending eCPM after construction; each waterfall is
    /// picked from this pool.
    /// </summary>
    private List<FMTAdMobInterstitial> availableAds;
    /// <summary>
    /// Units for the current run in descending eCPM order, tried in turn at waterfallIndex.
    /// </summary>
    private List<FMTAdMobInterstitial> waterfallAds;
    private FMTAdMobInterstitial fallbackAd;

    private bool isWaterfallRunning;
    private int waterfallIndex;

    public FMTAdMobInterstitialBidder(FMTWaterfallData waterfallData, Action<FMTAdMobInterstitial> onAdReceivedAction, Action<FMTAdMobInterstitial> onFallBackReceivedAction, Action onAdPresentedAction, Action onAdDismissedAction, Action onAdClickedAction)
    {
        onAdReceived = onAdReceivedAction;
        onFallBackReceived = onFallBackReceivedAction;
        onAdPresented = onAdPresentedAction;
        onAdDismissed = onAdDismissedAction;
        onAdClicked = onAdClickedAction;
        waterfallIndex = 0;
        isWaterfallRunning = false;

        // Must run first: it allocates both lists that the targetEcpm overload clears and reads.
        CreateWaterfall(waterfallData);

        DebugLogWaterfall(availableAds);
    }

    public void LoadNewAd(double targetEcpm)
    {
        // A call during a run is ignored, so the list being walked by waterfallIndex is never
        // rebuilt underneath it.
        if (!isWaterfallRunning)
        {
            CreateWaterfall(targetEcpm);
            StartWaterfall();
        }
    }

    public void LoadFallback()
    {
        if (fallbackAd != null)
        {
            fallbackAd.Preload();
        }
    }

    void StartWaterfall()
    {
        isWaterfallRunning = true;
        waterfallIndex = 0;

        // The first attempt is queued on the main thread, like every later retry.
        FMThreadManager.RunOnMainThread(TryLoadingCurrentWaterfallIndex);
    }

    void TryLoadingCurrentWaterfallIndex()
    {
        if (isWaterfallRunning)
        {
            // Running past the end, or reaching a null slot, ends the run without reporting
            // anything; the next LoadNewAd starts again from index 0.
            if (waterfallIndex < waterfallAds.Count && waterfallAds[waterfallIndex] != null)
            {
                FMTAdMobInterstitial ad = waterfallAds[waterfallIndex];
                // A false return is treated as an immediate failure and skips to the next unit; on
                // true the run waits for OnReceiveAd or OnFailToReceiveAd.
                if (ad.Preload() == false)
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

    /// <summary>
    /// Example with units 5,4,3,2,1, target 3, only 5 and 3 fixed, and a limit of 3 consecutive
    /// requests: the first pass stops at 2 and keeps [5,3]; the second pass scans from the lowest
    /// eCPM up and adds only 4 (3 is not above target); the sort gives [5,4,3].
    /// </summary>
    void CreateWaterfall(double targetEcpm)
    {
        waterfallAds.Clear();

        if (availableAds.Count > 0)
        {
            // Caps how many fixed units the first pass may take.
            int missingRequests = FMTAdmobRequestController.GetInstance().MaxRequestsUntilTimeout;
            foreach (FMTAdMobInterstitial ad in availableAds)
            {
                // availableAds is sorted descending, so once one unit is below target every later
                // one is too.
                if (ad.Ecpm < targetEcpm)
                {
                    break;
                }

                if (ad.Fixed && !waterfallAds.Contains(ad))
                {
                    waterfallAds.Add(ad);
                    missingRequests--;

                    if (missingRequests <= 0)
                    {
                        break;
                    }
                }
            }

            //Missing ads on waterfall
            if (waterfallAds.Count < FMTAdmobRequestController.GetInstance().GetNumConsecutiveRequests(FMAdType.INTERSTITIAL))
            {
                // Number of slots still free under the consecutive-request limit; the reverse loop
                // below fills them starting from the cheapest unit that is strictly above target.
                missingRequests = FMTAdmobRequestController.GetInstance().GetNumConsecutiveRequests(FMAdType.INTERSTITIAL) - waterfallAds.Count;
                //Add ads below to complete waterfall by default behaviour
                for (int i = availableAds.Count - 1; i >= 0; i--)
                {
                    FMTAdMobInterstitial ad = availableAds[i];
                    if (ad.Ecpm > targetEcpm && !waterfallAds.Contains(ad))
                    {
                        waterfallAds.Add(ad);
                        missingRequests--;

                        if (missingRequests <= 0)
                        {
                            break;
                        }
                    }

                }

                SortWaterfall(waterfallAds);
            }
            //Waterfall has got the max amount of ads
            else
            {
                //There's too many ads on waterfall list
                int extraAds = waterfallAds.Count - FMTAdmobRequestController.GetInstance().GetNumConsecutiveRequests(FMAdType.INTERSTITIAL);
                // Trimming alternates between ends: [9,8,7,6,5] with 3 extra removes 9, then 5,
                // then 8, leaving [7,6].
                if (extraAds > 0)
                {
                    SortWaterfall(waterfallAds);
                    //Delete ads from beginning and end in a balanced fashion
                    for (int i = 0; i < extraAds; i++)
                    {
                        //Pop ads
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

        // The second pass appends in ascending order, so this sort restores descending order
        // before indexes are walked.
        SortWaterfall(waterfallAds);
        DebugLogWaterfall(waterfallAds);
    }

    /// <summary>
    /// The fallback is matched by reference and reported even when no run is active; a waterfall ad
    /// is reported only during a run and clears the flag so a new LoadNewAd can start.
    /// </summary>
    void OnReceiveAd(FMTAdMobInterstitial ad)
    {
        if (fallbackAd != null && fallbackAd == ad)
        {
            if (onFallBackReceived != null)
            {
                FMThreadManager.RunOnMainThread(() =>
                {
                    onFallBackReceived(ad);
                });
            }
        }
        else if (isWaterfallRunning)
        {
            isWaterfallRunning = false;

            if (onAdReceived != null)
            {
                FMThreadManager.RunOnMainThread(() =>
                {
                    onAdReceived(ad);
                });
            }
        }
    }

    /// <summary>
    /// Fallback failures and failures outside a run leave the index alone; otherwise the next unit
    /// is tried.
    /// </summary>
    void OnFailToReceiveAd(FMTAdMobInterstitial ad)
    {
        if (isWaterfallRunning)
        {
            if (fallbackAd == null || fallbackAd != ad)
            {
                waterfallIndex++;
                FMThreadManager.RunOnMainThread(TryLoadingCurrentWaterfallIndex);
            }
        }
    }

    #region CreateWaterfall

    /// <summary>
    /// Every unit shares this bidder's receive and fail handlers and the caller's presented,
    /// dismissed and clicked callbacks. The fallback gets eCPM 0 and is kept out of availableAds,
    /// so it never joins a waterfall.
    /// </summary>
    void CreateWaterfall(FMTWaterfallData waterfallData)
    {
        availableAds = new List<FMTAdMobInterstitial>();
        waterfallAds = new List<FMTAdMobInterstitial>();

        foreach (FMTAdUnitData adUnitData in waterfallData.floorPriceTags)
        {
            var adMobAd = new FMTAdMobInterstitial(adUnitData.floorPrice, adUnitData.tag, OnReceiveAd, OnFailToReceiveAd, onAdPresented, onAdDismissed, onAdClicked)
            {
                Fixed = adUnitData.isFixed
            };
            availableAds.Add(adMobAd);
        }

        if (!string.IsNullOrEmpty(waterfallData.fallbackTag))
        {
            fallbackAd = new FMTAdMobInterstitial(0, waterfallData.fallbackTag, OnReceiveAd, OnFailToReceiveAd, onAdPresented, onAdDismissed, onAdClicked);
        }

        SortWaterfall(availableAds);
    }

    void SortWaterfall(List<FMTAdMobInterstitial> waterfall)
    {
        // Comparing y to x yields descending eCPM; List.Sort is unstable, so units with equal eCPM
        // may change order.
        waterfall.Sort((x, y) => y.Ecpm.CompareTo(x.Ecpm));
    }

    void DebugLogWaterfall(List<FMTAdMobInterstitial> waterfall)
    {
    }

    #endregion
}
