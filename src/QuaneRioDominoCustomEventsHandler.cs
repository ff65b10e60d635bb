/*
 * Adds one to the CustomEventLib EndGame trigger whenever a game result screen or a match result
 * screen is shown, so both kinds of end screen count toward the same trigger. The null checks skip
 * counting until the initializer has created CustomEventLib.
 */
using CustomEvents;
using UnityEngine;

public class QuaneRioDominoCustomEventsHandler : MonoBehaviour,IGameResultScreenShown, IMatchResultScreenShown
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
		if (CustomEventLib.Instance != null)
		{
			CustomEventLib.Instance.IncreaseEvent(CustomEventTrigger.EndGame, 1, true);
		}
	}

	void IMatchResultScreenShown.OnMatchResultScreenShown()
	{
		if (CustomEventLib.Instance != null)
		{
			CustomEventLib.Instance.IncreaseEvent(CustomEventTrigger.EndGame, 1, true);
		}
	}
}
