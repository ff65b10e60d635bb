/*
 * Shows one of two localized strings depending on whether the current match has exactly two
 * players, and refreshes on Awake and whenever a match starts or loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTextByPlayerCount : MonoBehaviour, IMatchStart, IMatchLoad
{
	public Text Txt;
	public LocalizationString For2Players;
	public LocalizationString More2Player;
	public bool IsCapitalized;

	void IMatchStart.OnMatchStart()
	{
		UpdateUi();
	}

	void IMatchLoad.OnMatchLoad()
	{
		UpdateUi();
	}

	void Awake()
	{
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
		UpdateUi();
	}

	void OnDestroy()
	{
		if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
		{
			SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
		}
	}

	private void UpdateUi()
	{
		// With no GameController or no mode yet, the text is left unchanged.
		if (SingletonMonoBehaviour<GameController>.Instance && SingletonMonoBehaviour<GameController>.Instance.Mode != null)
		{
			// Any count other than two, including one, picks More2Player.
			string text = ((SingletonMonoBehaviour<GameController>.Instance.Mode.Players.Count != 2) ? More2Player : For2Players);
			Txt.text = (IsCapitalized ? text.ToUpper() : text);
		}
	}
}
