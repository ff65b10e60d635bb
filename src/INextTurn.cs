/// <summary>
/// A GameEvent contract that hands OnNextTurn both the previous and the next ActorController.
/// </summary>
[GameEvent]
public interface INextTurn
{
    void OnNextTurn(ActorController prevActor, ActorController nextActor);
}
