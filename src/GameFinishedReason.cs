/// <summary>
/// The two ways a game can end, as reported through IGameFinished.OnGameFinished.
/// </summary>
public enum GameFinishedReason
{
    EmptyHand,
    ScoreGoalReached
}
