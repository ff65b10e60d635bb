/// <summary>
/// A GameEvent contract with a parameterless OnAdsMediumRectBannerShown callback.
/// </summary>
[GameEvent]
public interface IAdsMediumRectBannerShown
{
    void OnAdsMediumRectBannerShown();
}
