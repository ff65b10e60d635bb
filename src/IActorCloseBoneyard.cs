/// <summary>
/// A GameEvent contract whose implementers get the ActorController through OnActorCloseBoneyard.
/// </summary>
[GameEvent]
public interface IActorCloseBoneyard
{
    void OnActorCloseBoneyard(ActorController actor);
}
