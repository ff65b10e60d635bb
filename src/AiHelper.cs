/*
 * Adjusts the stored AI difficulty after each finished game, using WinLoseTracker as a running
 * streak. Player wins push it up and losses push it down; two net steps in one direction move the
 * difficulty one level.
 */
using DominoLogic;

public static class AiHelper
{
    public static void UpdateAiDifficultyLevel(GameStateAi aiState, bool isPlayerWin)
    {
        if (isPlayerWin)
        {
            aiState.WinLoseTracker++;
            // Example: tracker 0 at Normal, and two player wins take it to 1, then 2. That raises
            // the level to Hard and resets the tracker to 0. At Hard the tracker is held at 1, so
            // each further win reaches this check again.
            if (aiState.WinLoseTracker > 1)
            {
                if (aiState.DifficultyLevel != AiDifficultyLevel.Hard)
                {
                    IncreaseAiDifficulty(aiState);
                    aiState.WinLoseTracker = 0;
                }
                else
                {
                    aiState.WinLoseTracker = 1;
                }
            }
        }
        else
        {
            aiState.WinLoseTracker--;
            if (aiState.WinLoseTracker < -1)
            {
                if (aiState.DifficultyLevel != AiDifficultyLevel.Easy)
                {
                    DescreaseAiDifficulty(aiState);
                    aiState.WinLoseTracker = 0;
                }
                else
                {
                    aiState.WinLoseTracker = -1;
                }
            }
        }
    }
    
    static void IncreaseAiDifficulty(GameStateAi aiState)
    {
        // Steps the enum's underlying value by one, then clamps it back to Hard by comparison.
        aiState.DifficultyLevel += 1;
        if (aiState.DifficultyLevel > AiDifficultyLevel.Hard)
        {
            aiState.DifficultyLevel = AiDifficultyLevel.Hard;
        }
    }

    static void DescreaseAiDifficulty(GameStateAi aiState)
    {
        aiState.DifficultyLevel -= 1;
        if (aiState.DifficultyLevel < AiDifficultyLevel.Easy)
        {
            aiState.DifficultyLevel = AiDifficultyLevel.Easy;
        }
    }
}
