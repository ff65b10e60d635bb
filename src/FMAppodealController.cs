using UnityEngine;

/// <summary>
/// The Appodeal-only mediation: Appodeal's banner, interstitial and rewarded video, with no medium
/// rectangle.
/// </summary>
public class FMAppodealController : IFMAdsMediation
{
    private readonly FMTAppodealBanner banner;
    private readonly FMTAppodealInterstitial interstitial;
    private readonly FMTAppodealRewardedVideo rewardedVideo;

    /// <summary>
    /// isRewardedVideoEnabled goes to both Init and the wrapper, so the two agree.
    /// </summary>
    public FMAppodealController(string appodealAppId, bool isRewardedVideoEnabled)
    {
        FMTAppodeal.Init(appodealAppId, isRewardedVideoEnabled);
        banner = new FMTAppodealBanner(null);
        interstitial = new FMTAppodealInterstitial(null, OnInterstitialShown, OnInterstitialClosed, OnInterstitialClicked);
        rewardedVideo = new FMTAppodealRewardedVideo(isRewardedVideoEnabled);
    }

    public string mediationName()
    {
        return "Appodeal";
    }

    /// <summary>
    /// There is no medium rectangle here: this does nothing, availability is always false, and show
    /// always returns false.
    /// </summary>
    public void initializeMediumRect(string adUnit)
    {
    }

    public void setCustomKeyValue(string key, string value)
    {
        FMTAppodeal.SetCustomKeyValue(key, value);
    }

    public void setBannerVisibility(bool isVisible)
    {
        if (isVisible)
        {
            banner.Show();
        }
        else
        {
            banner.Hide();
        }
    }

    public bool showInterstitial(float probability)
    {
        // Zero or less never shows and one or more always tries; 0.25 passes when Random.value
        // falls below it, about one time in four.
        if (probability <= 0f || (probability < 1f && Random.value >= probability))
        {
            return false;
        }
        // Raised once the draw passes, even if the show below then fails.
        QuaneRioEventManager.GetInstance().oDII();
        return interstitial.ShowInterstitial();
    }

    public bool isMediumRectBannerAvailable()
    {
        return false;
    }

    public bool showMediumRect(int posX, int posY)
    {
        return false;
    }

    public void hideMediumRect()
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return rewardedVideo.IsAvailable();
    }

    public bool showRewardedVideo()
    {
        return rewardedVideo.Show();
    }

    private void OnInterstitialShown()
    {
        QuaneRioEventManager.GetInstance().oII();
        QuaneRioEventManager.GetInstance().oSFSB();
    }

    private void OnInterstitialClosed()
    {
        QuaneRioEventManager.GetInstance().oCFSB();
    }

    private void OnInterstitialClicked()
    {
        QuaneRioEventManager.GetInstance().oCI();
    }
}
