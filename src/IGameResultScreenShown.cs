/// <summary>
/// A GameEvent contract with a parameterless OnGameResultScreenShown callback.
/// </summary>
[GameEvent]
public interface IGameResultScreenShown
{
    void OnGameResultScreenShown();
}
