/// <summary>
/// A GameEvent contract with a parameterless OnAdsFullscreenBannerShown callback.
/// </summary>
[GameEvent]
public interface IAdsFullsceenBannerShown
{
    void OnAdsFullscreenBannerShown();
}
