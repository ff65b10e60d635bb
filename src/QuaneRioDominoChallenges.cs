/*
 * Subscribes to the dispatcher. When the game result screen appears, it asks FMNotifications to
 * register the event and possibly show a challenge window. After every match finish it refreshes
 * notifications. Accepting a challenge refreshes notifications, shows the footer banner and starts
 * a new game. Errors from the notifications library are logged and not rethrown.
 */
using System;
using UnityEngine;

public class QuaneRioDominoChallenges : MonoBehaviour, IGameResultScreenShown, IMatchFinished
{
	private void Awake()
	{
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
	}

	private void OnDestroy()
	{
		if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
		{
			SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
		}
	}

	void IGameResultScreenShown.OnGameResultScreenShown()
	{
		TryToShowChallengeWindow();
	}

	void IMatchFinished.OnMatchFinished(int betterTeam)
	{
		UpdateNotifications();
	}

	private void UpdateNotifications()
	{
		try
		{
			FMNotifications.GetInstance().update();
		}
		catch (Exception exc)
		{
			Debug.LogError("Challenge Window Error: " + exc);
		}
	}

	private void TryToShowChallengeWindow()
	{
		try
		{
			FMNotifications.GetInstance().registerEventAndTryToShow(OnChallengeStart);
		}
		catch (Exception exc)
		{
			Debug.LogError("Challenge Window Error: " + exc);
		}
	}

	private void OnChallengeStart()
	{
		UpdateNotifications();
		SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFooterBanner();
		// The game is started only after the banner call, which catches its own errors.
		SingletonMonoBehaviour<GameController>.Instance.StartGame();
	}
}
