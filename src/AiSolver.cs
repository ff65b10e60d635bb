/*
 * Builds one AI strategy for a player from the difficulty and the game mode's runtime type, and
 * forwards each Decide call to it. The strategy is created once in the constructor and the setters
 * are private, so it stays fixed for the solver's life.
 */
using DominoLogic;

public class AiSolver
{
    public AiSolver(GameMode mode, Player player, AiDifficultyLevel difficulty)
    {
        Mode = mode;
        Player = player;
        Difficulty = difficulty;
        Ai = CreateAi();
    }

    public Player Player { get; private set; }
    public GameMode Mode { get; private set; }
    public AiDifficultyLevel Difficulty { get; private set; }
    public AiBase Ai { get; private set; }

    public AiDecision Decide()
    {
        return Ai.Decide();
    }

    private AiBase CreateAi()
    {
        switch (Difficulty)
        {
            case AiDifficultyLevel.Easy: return CreateEasyAi();
            case AiDifficultyLevel.Normal: return CreateNormalAi();
            case AiDifficultyLevel.Hard: return CreateHardAi();
        }
        // A difficulty outside the three handled cases falls back to the easy AI.
        return CreateEasyAi();
    }

    private AiBase CreateEasyAi()
    {
        return new AiEasy(Mode, Player);
    }

    private AiBase CreateNormalAi()
    {
        // Only All Fives gets its own strategy; Block, Draw and any other mode all get the
        // draw/block variant.
        if (Mode is GameModeAllFives)
        {
            return new AiNormalAllFives(Mode, Player);
        }
        else if (Mode is GameModeBlock)
        {
            return new AiNormalDrawBlock(Mode, Player);
        }
        else if (Mode is GameModeDraw)
        {
            return new AiNormalDrawBlock(Mode, Player);
        }
        return new AiNormalDrawBlock(Mode, Player);
    }

    private AiBase CreateHardAi()
    {
        if (Mode is GameModeAllFives)
        {
            return new AiHardAllFives(Mode, Player);
        }
        else if (Mode is GameModeBlock)
        {
            return new AiHardDrawBlock(Mode, Player);
        }
        else if (Mode is GameModeDraw)
        {
            return new AiHardDrawBlock(Mode, Player);
        }
        return new AiHardDrawBlock(Mode, Player);
    }
}
