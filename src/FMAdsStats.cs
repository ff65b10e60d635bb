using System.Collections.Generic;

/// <summary>
/// Counts the ads the game wanted to show and the ones that were shown, from the event manager's
/// desired-impression and impression events, for the full-screen types that have both.
/// </summary>
public class FMAdsStats
{
    private static FMAdsStats instance;

    private readonly Dictionary<FMAdType, int> desiredImpressions = new Dictionary<FMAdType, int>();
    private readonly Dictionary<FMAdType, int> impressions = new Dictionary<FMAdType, int>();

    private FMAdsStats()
    {
        foreach (FMAdType adType in new[] { FMAdType.INTERSTITIAL, FMAdType.REWARDED_VIDEO })
        {
            desiredImpressions[adType] = 0;
            impressions[adType] = 0;
        }
        QuaneRioEventManager.onDesiredImpressionInterstitial += () => desiredImpressions[FMAdType.INTERSTITIAL]++;
        QuaneRioEventManager.onDesiredImpressionRewardedVideo += () => desiredImpressions[FMAdType.REWARDED_VIDEO]++;
        QuaneRioEventManager.onImpressionInterstitial += () => impressions[FMAdType.INTERSTITIAL]++;
        QuaneRioEventManager.onImpressionRewardedVideo += () => impressions[FMAdType.REWARDED_VIDEO]++;
    }

    public static FMAdsStats GetInstance()
    {
        if (instance == null)
        {
            instance = new FMAdsStats();
        }
        return instance;
    }

    /// <summary>
    /// Shown over wanted for every counted type; 0 while none was wanted.
    /// </summary>
    public float GetSuccessShowRatioOfAllAds()
    {
        int desired = 0;
        int shown = 0;
        foreach (FMAdType adType in desiredImpressions.Keys)
        {
            desired += desiredImpressions[adType];
            shown += impressions[adType];
        }
        return Ratio(shown, desired);
    }

    /// <summary>
    /// Shown over wanted for one type; 0 while none was wanted, or for a type that is not counted.
    /// </summary>
    public float GetSuccessShowRatioOfAdType(FMAdType adType)
    {
        int desired;
        if (!desiredImpressions.TryGetValue(adType, out desired))
        {
            return 0f;
        }
        return Ratio(impressions[adType], desired);
    }

    private static float Ratio(int shown, int desired)
    {
        return desired > 0 ? (float)shown / desired : 0f;
    }
}
