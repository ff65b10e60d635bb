/*
 * Subscribes to GameEventsDispatcher in Awake and unsubscribes in OnDestroy. In between, each
 * interface callback calls the QuaneRioDominoAnalytics method that matches it. Match start and
 * match load both report the Game screen before the round start, so later ad events are tagged
 * with that screen. Match and game finish work out win or loss by comparing the local player's
 * team with the team passed in, and send that team's score.
 */
using UnityEngine;

/// <summary>
/// Forwards dispatcher events to QuaneRioDominoAnalytics; holds no state of its own.
/// </summary>
public class QuaneRioDominoAnalyticsHandler : MonoBehaviour, IMatchStart, IMatchLoad, IMatchFinished, IGameFinished, IGameResultScreenShown, IMatchResultScreenShown, IMenuLoaded, IUtilityPanelShown, ISkinColorChanged, IAdsFullsceenBannerShown, IAdsFullsceenBannerClosed, IAdsMediumRectBannerShown, IAdsMediumRectBannerClosed
{
	private void Awake()
	{
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
	}

	private void OnDestroy()
	{
		// During teardown the dispatcher may already be destroyed; Unity's object-to-bool check is
		// then false and unsubscribing is skipped.
		if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
		{
			SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
		}
	}

	void IMatchResultScreenShown.OnMatchResultScreenShown()
	{
		SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventScreenChangeMatchResult();
	}

	void IGameResultScreenShown.OnGameResultScreenShown()
	{
		SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventScreenChangeGameResult();
	}

	void IMatchStart.OnMatchStart()
	{
		// A loaded match is reported the same way as a new one, so resuming counts as a fresh
		// round start.
		SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventScreenChangeGame();
		SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventMatchStart();
	}

	void IMatchLoad.OnMatchLoad()
	{
		SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventScreenChangeGame();
		SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventMatchStart();
	}

	void IMenuLoaded.OnMenuLoaded()
	{
		SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventScreenChangeMenu();
	}

	/// <summary>
	/// Only the Scores and Settings panels are reported; other panel types send nothing.
	/// </summary>
	void IUtilityPanelShown.OnUtilitySettingsShown(UtilityPanelType panelType)
	{
		switch (panelType)
		{
			case UtilityPanelType.Scores:
				SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventScreenChangeScoreboard();
				break;

			case UtilityPanelType.Settings:
				SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventScreenChangeSettings();
				break;
		}
	}

	void IMatchFinished.OnMatchFinished(int betterTeam)
	{
		// The score sent is the local team's own score even on a loss. For example, with local
		// team 1 and betterTeam 0, a loss is reported with team 1's score.
		int localTeam = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.PlayerReference.Team;
		int score = SingletonMonoBehaviour<GameController>.Instance.Mode.GetTeamScore(localTeam);
		if (localTeam == betterTeam)
		{
			SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventMatchWin(score);
		}
		else
		{
			SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventMatchLose(score);
		}
	}

	void IGameFinished.OnGameFinished(int winningTeam, GameFinishedReason reason)
	{
		// The finish reason is not used; win or lose depends only on the team comparison.
		int localTeam = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.PlayerReference.Team;
		int score = SingletonMonoBehaviour<GameController>.Instance.Mode.GetTeamScore(localTeam);
		if (localTeam == winningTeam)
		{
			SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventGameWin(score);
		}
		else
		{
			SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventGameLose(score);
		}
	}

	void ISkinColorChanged.OnSkinColorChanged(int colorIndex)
	{
		// The colorIndex argument is ignored; the analytics call reads Settings.ColorIndex itself.
		SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventBackgroundChange();
	}

	void IAdsFullsceenBannerShown.OnAdsFullscreenBannerShown()
	{
		SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventFullscreenBannerShow();
	}

	void IAdsFullsceenBannerClosed.OnAdsFullscreenBannerClosed()
	{
		SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventFullscreenBannerClose();
	}

	void IAdsMediumRectBannerShown.OnAdsMediumRectBannerShown()
	{
		SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventMediumRectBannerShow();
	}

	void IAdsMediumRectBannerClosed.OnAdsMediumRectBannerClosed()
	{
		SingletonMonoBehaviour<QuaneRioDominoAnalytics>.Instance.EventMediumRectBannerClose();
	}
}
