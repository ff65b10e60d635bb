/*
 * Serializable shapes for JsonUtility config: app ids, a medium-rect tag, and banner and
 * interstitial waterfalls of ad units, each with floor price, fixed flag and tag, plus an optional
 * fallback tag.
 */
using System;

using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public class FMTAdUnitData
{
    public float floorPrice;

    public bool isFixed;

    public string tag;
}

[Serializable]
public class FMTWaterfallData
{
    public string fallbackTag;

    public FMTAdUnitData[] floorPriceTags;
}

[Serializable]
public class FMTConfigData
{
    public string adMobAppId;

    public string appodealAppId;

    public string mediumRectTag;

    public FMTWaterfallData bannerWaterfall;

    public FMTWaterfallData interstitialWaterfall;

    /// <summary>
    /// JsonUtility maps public fields by name.
    /// </summary>
    public static FMTConfigData CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<FMTConfigData>(jsonString);
    }
}
