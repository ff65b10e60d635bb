namespace RewardedVideo
{
    /// <summary>
    /// Something a rewarded video can give; a Tile is one.
    /// </summary>
    public interface IRewardable
    {
    }
}
