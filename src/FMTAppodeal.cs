/*
 * Initializes Appodeal with a flag mask: interstitial and banner only when FMAdsManager allows
 * ads, plus rewarded video when requested. It skips initialization entirely when the mask stays 0,
 * and forwards only non-empty key/value pairs as a segment filter.
 */
using UnityEngine;
using AppodealAds.Unity.Api;

public class FMTAppodeal
{
    public static void Init(string appKey, bool isRewardedVideoEnabled)
    {
        Appodeal.disableLocationPermissionCheck();
        Appodeal.disableWriteExternalStoragePermissionCheck();

        // Bit flags combined with OR; 0 means no type requested.
        int adTypes = 0;
        if (FMAdsManager.GetInstance().isAdAllowed())
        {
            adTypes = Appodeal.INTERSTITIAL | Appodeal.BANNER;
        }

        if (isRewardedVideoEnabled)
        {
            adTypes |= Appodeal.REWARDED_VIDEO;
        }

        if (adTypes > 0)
        {
            Appodeal.initialize(appKey, adTypes, true);
        }
    }

    public static void SetCustomKeyValue(string key, string value)
    {
        if (key != null && key.Length > 0 && value != null && value.Length > 0)
        {
            Appodeal.setSegmentFilter(key, value);
        }
    }
}
