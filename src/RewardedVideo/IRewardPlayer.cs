/*
 * A GameEvent contract that gives OnRewardPlayer an actor, an IRewardable and a RewardType.
 */
namespace RewardedVideo
{
    [GameEvent]
    public interface IRewardPlayer
    {
        void OnRewardPlayer(ActorController actor, IRewardable reward, RewardType type);
    }
}
