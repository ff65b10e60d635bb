/// <summary>
/// A GameEvent contract that gives OnGameFinished the winningTeam number and a GameFinishedReason.
/// </summary>
[GameEvent]
public interface IGameFinished
{
    void OnGameFinished(int winningTeam, GameFinishedReason reason);
}
