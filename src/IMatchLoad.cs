/// <summary>
/// A GameEvent contract with a parameterless OnMatchLoad callback.
/// </summary>
[GameEvent]
public interface IMatchLoad
{
    void OnMatchLoad();
}
