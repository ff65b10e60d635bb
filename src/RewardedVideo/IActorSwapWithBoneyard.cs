/*
 * A GameEvent contract that passes an actor, a tile from its hand and a tile from the boneyard.
 */
using DominoLogic;

namespace RewardedVideo
{
    [GameEvent]
    public interface IActorSwapWithBoneyard
    {
        void OnSwapTileWithBoneyard(ActorController actor, Tile fromPlayerHand, Tile fromBoneyard);
    }
}
