/*
 * A GameEvent contract that passes an ActorController and a DominoLogic Tile to OnActorDoesTurn.
 */
using DominoLogic;

[GameEvent]
public interface IActorDoesTurn
{
    void OnActorDoesTurn(ActorController actor, Tile tile);
}
