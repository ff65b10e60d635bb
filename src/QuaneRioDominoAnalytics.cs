/*
 * Turns game, round, screen, ad and theme happenings into calls on the static Analytics API. Each
 * screen method stores its screen in lastScreen, and the ad methods tag their events with that
 * value, so an ad is attributed to the screen most recently reported. GetGameMode reads the
 * current mode type and player count from GameData and merges them into one GameMode value, which
 * is attached to ad, game and round events. Win and lose methods send a Finish event and then the
 * outcome event, both with the same score.
 */
using TalriLia;
using TalriLia.Analytics;
using UnityEngine;

public class QuaneRioDominoAnalytics : SingletonMonoBehaviour<QuaneRioDominoAnalytics>
{
	//---------------------------------------------------------------------------
	// FIELDS
	//---------------------------------------------------------------------------
	private AppScreen lastScreen;

	//---------------------------------------------------------------------------
	// PUBLIC METHODS
	//---------------------------------------------------------------------------
	public void EventFullscreenBannerShow()
	{
		// The screen tag is whatever screen method ran last; before any of them runs it is the
		// default AppScreen value.
		Analytics.Advertisement(AdvertisementType.Interstitial, AdvertisementEvent.Show, lastScreen, GetGameMode());
	}

	public void EventFullscreenBannerClose()
	{
		Analytics.Advertisement(AdvertisementType.Interstitial, AdvertisementEvent.Close, lastScreen, GetGameMode());
	}

	public void EventMediumRectBannerShow()
	{
		Analytics.Advertisement(AdvertisementType.MediumRect, AdvertisementEvent.Show, lastScreen, GetGameMode());
	}

	public void EventMediumRectBannerClose()
	{
		Analytics.Advertisement(AdvertisementType.MediumRect, AdvertisementEvent.Close, lastScreen, GetGameMode());
	}

	public void EventScreenChangeGame()
	{
		lastScreen = AppScreen.Game;
		Analytics.ShowScreen(lastScreen);
	}

	public void EventScreenChangeGameResult()
	{
		lastScreen = AppScreen.EndGame;
		Analytics.ShowScreen(lastScreen);
	}

	public void EventScreenChangeMatchResult()
	{
		lastScreen = AppScreen.EndRound;
		Analytics.ShowScreen(lastScreen);
	}

	public void EventScreenChangeMenu()
	{
		lastScreen = AppScreen.Menu;
		Analytics.ShowScreen(lastScreen);
	}

	public void EventScreenChangeSettings()
	{
		lastScreen = AppScreen.Settings;
		// Settings and Scoreboard also update lastScreen, so an ad shown while one of these panels
		// is open is tagged with that panel.
		Analytics.ShowScreen(AppScreen.Settings);
	}

	public void EventScreenChangeScoreboard()
	{
		lastScreen = AppScreen.Scoreboard;
		Analytics.ShowScreen(AppScreen.Scoreboard);
	}

	public void EventGameStart()
	{
		Analytics.Game(GameEvent.Start, 0);
		Analytics.GameMode(GetGameMode(), GameEvent.Start, 0);
	}

	public void EventGameWin(int score)
	{
		// A finished game sends two plain Game events, Finish and then the outcome, followed by
		// one per-mode event; dashboards that count Finish see wins and losses together.
		Analytics.Game(GameEvent.Finish, score);
		Analytics.Game(GameEvent.Win, score);
		Analytics.GameMode(GetGameMode(), GameEvent.Win, score);
    }

	public void EventGameLose(int score)
	{
		Analytics.Game(GameEvent.Finish, score);
		Analytics.Game(GameEvent.Lose, score);
		Analytics.GameMode(GetGameMode(), GameEvent.Lose, score);
    }

	public void EventMatchStart()
	{
		// A round start always reports a score of 0.
		Analytics.Round(GameEvent.Start, 0);
		Analytics.RoundMode(GetGameMode(), GameEvent.Start, 0);
	}

	public void EventMatchWin(int score)
	{
		Analytics.Round(GameEvent.Finish, score);
		Analytics.Round(GameEvent.Win, score);
		Analytics.RoundMode(GetGameMode(), GameEvent.Win, score);
    }

	public void EventMatchLose(int score)
	{
		Analytics.Round(GameEvent.Finish, score);
		Analytics.Round(GameEvent.Lose, score);
		Analytics.RoundMode(GetGameMode(), GameEvent.Lose, score);
    }

	public void EventBackgroundChange()
	{
		// The colour index is read from Settings when this runs, so Settings has to be updated
		// before this is called.
		Analytics.UseTheme(ThemeItem.Background, SingletonMonoBehaviour<Settings>.Instance.ColorIndex);
	}

	//---------------------------------------------------------------------------
	// PRIVATE METHODS
	//---------------------------------------------------------------------------
	private GameMode GetGameMode()
	{
		// GameData is queried on every call, so the mode reflects the state at the moment the
		// event is sent.
		GameModeType gameMode = SingletonMonoBehaviour<GameData>.Instance.State.CurrentModeType;
		int numberOfPlayers = SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().NumberOfPlayers;
		switch (gameMode)
		{
			case GameModeType.AllFives:
			{
				// Only a count of exactly 2 gives the Players2 variant; any other count, such as
				// 3, is reported as Players4.
				if (numberOfPlayers == 2)
				{
					return GameMode.Mult5Players2;
				}
				else
				{
					return GameMode.Mult5Players4;
				}
			}

			case GameModeType.Block:
			{
				if (numberOfPlayers == 2)
				{
					return GameMode.BlockPlayers2;
				}
				else
				{
					return GameMode.BlockPlayers4;
				}
			}

			// Draw and any mode type not listed above share this branch, so a new GameModeType is
			// reported as a Draw mode.
			case GameModeType.Draw:
			default:
			{
				if (numberOfPlayers == 2)
				{
					return GameMode.DrawPlayers2;
				}
				else
				{
					return GameMode.DrawPlayers4;
				}
			}
		}
    }
}
