/// <summary>
/// A GameEvent contract with a parameterless OnMatchStart callback.
/// </summary>
[GameEvent]
public interface IMatchStart
{
    void OnMatchStart();
}
