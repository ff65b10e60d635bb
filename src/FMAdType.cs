/// <summary>
/// Ordinals 0 to 3, unrelated to the Appodeal type flags 1, 4 and 128.
/// </summary>
public enum FMAdType
{
    BANNER,
    INTERSTITIAL,
    MEDIUM_RECT,
    REWARDED_VIDEO
}
