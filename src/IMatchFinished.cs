/// <summary>
/// A GameEvent contract that gives OnMatchFinished the betterTeam number as an int.
/// </summary>
[GameEvent]
public interface IMatchFinished
{
    void OnMatchFinished(int betterTeam);
}
