/// <summary>
/// A GameEvent contract with a parameterless OnAdsFullscreenBannerClosed callback.
/// </summary>
[GameEvent]
public interface IAdsFullsceenBannerClosed
{
    void OnAdsFullscreenBannerClosed();
}
