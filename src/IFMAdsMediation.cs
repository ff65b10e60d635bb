/// <summary>
/// The ad networks behind FMAdsManager.
/// </summary>
public interface IFMAdsMediation
{
    string mediationName();

    void initializeMediumRect(string adUnit);

    void setCustomKeyValue(string key, string value);

    void setBannerVisibility(bool isVisible);

    /// <summary>
    /// Shows an interstitial with the given chance (0 never, 1 always); true when one is shown.
    /// </summary>
    bool showInterstitial(float probability);

    bool isMediumRectBannerAvailable();

    bool showMediumRect(int posX, int posY);

    void hideMediumRect();

    bool isRewardedVideoAvailable();

    bool showRewardedVideo();
}
