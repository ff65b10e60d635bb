/// <summary>
/// Easy is 0 and the default; the levels rise in declared order.
/// </summary>
public enum AiDifficultyLevel
{
    Easy,
    Normal,
    Hard
}
