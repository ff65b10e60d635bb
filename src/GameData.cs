/*
 * Keeps the active config and the saved game state for the session. On wake it picks a config by
 * language, then loads the state under that config's id, or builds and saves a default one. The
 * state is saved again on pause, quit and destruction.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameData : SingletonMonoBehaviour<GameData>
{
	public GameConfigsList ConfigsList;

	public GameConfig Config { get; private set; }
	public GameState State { get; private set; }

	protected override void OnAwake()
	{
		var language = Localization.Instance.GetLanguage();
		// Must come first, since the save id is read from the config.
		Config = ConfigsList.GetGameConfig(language);

		if (this.ExistSavedState())
		{
			// A load that returns null falls back to a default state.
			this.LoadState();
		}
		else
		{
			this.CreateDefaultState();
			this.SaveState();
		}

		base.OnAwake();
	}

	protected override void OnDestruction()
	{
		this.SaveState();
		base.OnDestruction();
	}

	public GameModeConfig GetCurrentModeConfig()
	{
		return this.Config.GetGameMode(this.State.CurrentModeType);
	}

	public GameStateMode GetCurrentModeState()
	{
		return this.GetModeState(State.CurrentModeType);
	}

	public GameStateMode GetModeState(GameModeType modeType)
	{
		GameStateMode state = null;
		// Returns null when the state has no entry for that mode.
		State.GameModes.TryGetValue(modeType, out state);
		return state;
	}

	public void LoadState()
	{
		this.State = DataCache.LoadData<GameState>(this.GetGameStateId());
		if (this.State == null)
		{
			Debug.LogWarning("GameData: Failed to load data!");
			this.CreateDefaultState();
		}
	}

	public void SaveState()
	{
		DataCache.SaveData(this.GetGameStateId(), this.State, useTemp: true);
	}

	/// <summary>
	/// Deletes the stored data and resets the state in memory without saving it.
	/// </summary>
	public void CleareState()
    {
        DataCache.RemoveData(this.GetGameStateId());
        this.CreateDefaultState();
    }

	private bool ExistSavedState()
	{
		return DataCache.HasData(this.GetGameStateId());
	}

	private string GetGameStateId()
	{
		return this.Config.GameStateId;
	}

	private void CreateDefaultState()
    {
        this.State = new GameState();
		this.State.CurrentModeType = GameModeType.Block;

		var statisticsForModes = new Dictionary<GameModeType, GameStateModeStatistics>() {
			{ GameModeType.AllFives, new GameStateModeStatistics() },
			{ GameModeType.Draw, new GameStateModeStatistics() },
			{ GameModeType.Block, new GameStateModeStatistics() },
		};

		// When a pending statistics conversion exists, its results replace the empty statistics,
		// and the conversion is marked done so it runs once.
		if (Singleton<Migration.ConverterStatisticsV0V1>.Instance.HasToBeConverted)
		{
			statisticsForModes = Singleton<Migration.ConverterStatisticsV0V1>.Instance.GetAllConvertedStatistics();
			Singleton<Migration.ConverterStatisticsV0V1>.Instance.FinishConvertion();
		}

		// Indexing requires that the statistics map has all three mode keys, or it throws.
		this.CreateDefaultModeState(this.State, GameModeType.AllFives, statisticsForModes[GameModeType.AllFives]);
		this.CreateDefaultModeState(this.State, GameModeType.Draw, statisticsForModes[GameModeType.Draw]);
		this.CreateDefaultModeState(this.State, GameModeType.Block, statisticsForModes[GameModeType.Block]);

		this.State.Ai.DifficultyLevel = this.Config.DefaultDifficultyLevel;
		this.State.Ai.WinLoseTracker = 0;
	}

	private void CreateDefaultModeState(GameState state, GameModeType modeType, GameStateModeStatistics statistic)
	{
		var modeConfig = this.Config.GetGameMode(modeType);

		state.GameModes[modeType] = new GameStateMode()
		{
			NumberOfPlayers = modeConfig.DefaultNumberOfPlayers,
			GoalScore = modeConfig.GoalsScoreOptions[modeConfig.DefaultGoalScoreOptionIndex],
			Statistics = statistic,
		};
	}

	private void OnApplicationPause (bool paused)
	{
		if (paused)
		{
			this.SaveState();
		}
	}

	private void OnApplicationQuit()
	{
		this.SaveState();
	}
}
