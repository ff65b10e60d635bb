/// <summary>
/// A GameEvent contract whose implementers get the ActorController through OnActorStartTurn.
/// </summary>
[GameEvent]
public interface IActorStartTurn
{
    void OnActorStartTurn(ActorController actor);
}
