/// <summary>
/// A GameEvent contract with a parameterless OnAdsMediumRectBannerClosed callback.
/// </summary>
[GameEvent]
public interface IAdsMediumRectBannerClosed
{
    void OnAdsMediumRectBannerClosed();
}
