/*
 * Holds the saved player data: the current mode, last scene, AI settings, and for each mode its
 * setup, statistics and any saved game in progress. The fsProperty names set the keys used in the
 * stored data.
 */
using System.Collections.Generic;
using DominoLogic;
using FullSerializer;
using UnityEngine;

public class GameStateModeStatistics
{
	[fsProperty(Name = "played")]
	public int Played { get; set; }

	[fsProperty(Name = "won")]
	public int Won { get; set; }

	[fsProperty(Name = "lost")]
	public int Lost { get; set; }

	[fsProperty(Name = "highest")]
	public int HighestScore { get; set; }

	/// <summary>
	/// An abandoned game counts as both played and lost.
	/// </summary>
	public void ComputeLoss()
	{
		Lost += 1;
		Played += 1;
	}
}

public class GameStateMode
{
	[fsProperty(Name = "number_of_players")]
	public int NumberOfPlayers { get; set; }

	[fsProperty(Name = "goal_score")]
	public int GoalScore { get; set; }

    [fsProperty(Name = "mode")]
    public GameMode Mode { get; set; }

	[fsProperty(Name = "statistics")]
	public GameStateModeStatistics Statistics;

	public GameStateMode()
	{
		NumberOfPlayers = 2;
		Mode = null;
		Statistics = new GameStateModeStatistics();
	}

    public bool IsSavedGame()
    {
        return this.Mode != null;
    }

    /// <summary>
    /// Dropping a saved game that was still in progress records a loss before clearing it.
    /// </summary>
    public void ClearSavedGame()
    {
        if (this.IsSavedGame())
        {
			if (Mode.IsGameInPorgress)
			{
				Statistics.ComputeLoss();
			}
            this.Mode = null;
        }
    }

    /// <summary>
    /// Handing in a different game drops the old one, counting a loss if it was in progress; the
    /// same instance is simply kept.
    /// </summary>
    public void KeepSavingGame(GameMode mode)
    {
        if (mode != this.Mode)
        {
            this.ClearSavedGame();
        }

        this.Mode = mode;
    }
}

public class GameStateAi
{
	[fsProperty(Name = "difficulty_level")]
	public AiDifficultyLevel DifficultyLevel { get; set; }

	[fsProperty(Name = "win_lose_tracker")]
	public int WinLoseTracker { get; set;  }
}

public class GameState
{
    [fsProperty(Name = "current_mode_type")]
    public GameModeType CurrentModeType { get; set; }

    [fsProperty(Name = "last_scene")]
    public SceneType LastScene { get; set; }

	[fsProperty(Name = "ai")]
    public GameStateAi Ai { get; set; }

    [fsProperty(Name = "game_modes")]
    public Dictionary<GameModeType, GameStateMode> GameModes { get; set; }

	public GameState()
    {
        // Block is the starting mode; GameModes stays empty until GameData fills it.
        CurrentModeType = GameModeType.Block;
		GameModes = new Dictionary<GameModeType, GameStateMode>();
		Ai = new GameStateAi();
    }
}
