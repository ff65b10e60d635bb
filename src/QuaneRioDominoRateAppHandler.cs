/*
 * Listens for match-finished events from Awake until destruction and, DelayShowRateUs seconds
 * after each match ends, asks FMRating to register the event and possibly show a rating prompt.
 * Any exception from that call is swallowed.
 */
using System;
using System.Collections;
using UnityEngine;

public class QuaneRioDominoRateAppHandler : MonoBehaviour, IMatchFinished
{
	public float DelayShowRateUs = 3f;

	private void Awake()
	{
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
	}

	private void OnDestroy()
	{
		if(SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
		{
			SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
		}
	}

	void IMatchFinished.OnMatchFinished(int betterTeam)
	{
		StartCoroutine(TryToShowWindowToRateApp());
	}

	private IEnumerator TryToShowWindowToRateApp()
	{
		yield return new WaitForSeconds(DelayShowRateUs);

		try
		{
			FMRating.GetInstance().registerEventAndTryToShow();
		}
		catch (Exception)
		{
		}
	}
}
