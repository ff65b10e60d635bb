/// <summary>
/// A GameEvent contract with a parameterless OnMatchResultScreenShown callback.
/// </summary>
[GameEvent]
public interface IMatchResultScreenShown
{
    void OnMatchResultScreenShown();
}
