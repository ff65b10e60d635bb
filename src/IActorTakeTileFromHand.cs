/*
 * A GameEvent contract that hands an ActorController and a DominoLogic Tile to
 * OnActorTakeTileFromHand.
 */
using DominoLogic;

[GameEvent]
public interface IActorTakeTileFromHand
{
    void OnActorTakeTileFromHand(ActorController actor, Tile tile);
}
