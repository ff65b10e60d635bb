/// <summary>
/// A GameEvent contract whose implementers get the ActorController through OnActorPassTurn.
/// </summary>
[GameEvent]
public interface IActorPassTurn
{
    void OnActorPassTurn(ActorController actor);
}
