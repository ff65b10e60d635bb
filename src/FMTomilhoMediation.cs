/*
 * Implements IFMAdsMediation by building a banner, an interstitial, a rewarded video and, when the
 * config names one, a medium rectangle, then passing each interface call on to the matching unit.
 * The constructor starts the ad SDK before creating any unit. Interstitial and medium-rectangle
 * shows are reported to QuaneRioEventManager.
 */
using UnityEngine;

/// <summary>
/// The Tomilho mediation: Appodeal started with the config's app id, the AdMob and Appodeal
/// banner and interstitial waterfalls, the AdMob medium rectangle, and Appodeal's rewarded video.
/// </summary>
public class FMTomilhoMediation : IFMAdsMediation
{
    private readonly FMTBanner banner;
    private readonly FMTInterstitial interstitial;
    private readonly FMTAppodealRewardedVideo rewardedVideo;
    private FMTMediumRect mediumRect;

    public FMTomilhoMediation(FMTConfigData data, bool isRewardedVideoEnabled)
    {
        // The SDK is started with the same rewarded flag that the rewarded-video unit receives
        // below.
        FMTAppodeal.Init(data.appodealAppId, isRewardedVideoEnabled);
        banner = new FMTBanner(data.bannerWaterfall);
        interstitial = new FMTInterstitial(data.interstitialWaterfall);
        // The event manager is looked up when the ad shows, not when this constructor runs.
        interstitial.onFullScreenAdShow = () => QuaneRioEventManager.GetInstance().oSFSB();
        rewardedVideo = new FMTAppodealRewardedVideo(isRewardedVideoEnabled);
        // With no tag, mediumRect stays null until initializeMediumRect runs, and every
        // medium-rectangle call reports false or does nothing.
        if (!string.IsNullOrEmpty(data.mediumRectTag))
        {
            mediumRect = new FMTMediumRect(data.mediumRectTag);
        }
    }

    public string mediationName()
    {
        return "Tomilho";
    }

    public void initializeMediumRect(string adUnit)
    {
        // Replaces any rectangle made from the config's tag.
        mediumRect = new FMTMediumRect(adUnit);
    }

    public void setCustomKeyValue(string key, string value)
    {
        FMTAppodeal.SetCustomKeyValue(key, value);
    }

    public void setBannerVisibility(bool isVisible)
    {
        banner.SetBannerVisibility(isVisible);
    }

    /// <summary>
    /// The chance is drawn first; only a drawn show asks the waterfalls for an ad.
    /// </summary>
    public bool showInterstitial(float probability)
    {
        // A probability of 1 or more skips the draw, and 0 or less never shows. With 0.3, a draw
        // of 0.5 returns false without asking the interstitial unit.
        if (probability <= 0f || (probability < 1f && Random.value >= probability))
        {
            return false;
        }
        return interstitial.ShowInterstitial();
    }

    public bool isMediumRectBannerAvailable()
    {
        return mediumRect != null && mediumRect.Loaded;
    }

    public bool showMediumRect(int posX, int posY)
    {
        if (!isMediumRectBannerAvailable())
        {
            return false;
        }
        mediumRect.Show(posX, posY);
        // Reported only after Show has been called on a loaded rectangle.
        QuaneRioEventManager.GetInstance().oIMr();
        return true;
    }

    public void hideMediumRect()
    {
        if (mediumRect != null)
        {
            mediumRect.Hide();
        }
    }

    public bool isRewardedVideoAvailable()
    {
        return rewardedVideo.IsAvailable();
    }

    public bool showRewardedVideo()
    {
        return rewardedVideo.Show();
    }
}
