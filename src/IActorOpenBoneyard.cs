/// <summary>
/// A GameEvent contract whose implementers get the ActorController through OnActorOpenBoneyard.
/// </summary>
[GameEvent]
public interface IActorOpenBoneyard
{
    void OnActorOpenBoneyard(ActorController actor);
}
