/*
 * A GameEvent contract that hands an ActorController and a DominoLogic Tile to
 * OnActorTakeTileFromBoneyard.
 */
using DominoLogic;

[GameEvent]
public interface IActorTakeTileFromBoneyard
{
    void OnActorTakeTileFromBoneyard(ActorController actor, Tile tile);
}
