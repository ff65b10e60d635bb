/*
 * The reward kinds given to IRewardPlayer; BoneyardTile is the only member.
 */
namespace RewardedVideo
{
    public enum RewardType
    {
        BoneyardTile
    }
}
