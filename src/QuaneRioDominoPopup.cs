/*
 * Shows a one-button message: in the editor through the in-scene UiQuaneRioDominoPopupFake, on
 * devices through the FMAlert native alert, falling back to the in-scene popup if that call
 * throws. The game is paused while it is open, when a GamePause instance exists, and resumed
 * before OnOk listeners run.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class QuaneRioDominoPopup : MonoBehaviour
{
	[Header("Appearance")]
	public LocalizationString Title;
	public LocalizationString Text;
	public LocalizationString ButtonTextOk;

	[Header("Events")]
	public UnityEvent OnOk;

	public void Show()
	{
		if (Application.isEditor)
		{
			if (SingletonMonoBehaviour<GamePause>.Instance)
			{
				SingletonMonoBehaviour<GamePause>.Instance.Pause();
			}

			SingletonMonoBehaviour<UiQuaneRioDominoPopupFake>.Instance.Show(Title, Text,ButtonTextOk,OnButtonOk);
		}
		else
		{
			if (SingletonMonoBehaviour<GamePause>.Instance)
			{
				SingletonMonoBehaviour<GamePause>.Instance.Pause();
			}

			try
			{
				FMAlert.GetInstance().showAlert(Title, Text,ButtonTextOk,OnButtonOk);
			}
			catch (Exception e)
			{
				// The game is already paused here, so the fallback popup's OK still resumes it.
				Debug.LogError("Native popup exception: " + e);
				SingletonMonoBehaviour<UiQuaneRioDominoPopupFake>.Instance.Show(Title, Text,ButtonTextOk,OnButtonOk);
			}
		}
	}

	private void OnButtonOk()
	{
		if (SingletonMonoBehaviour<GamePause>.Instance)
		{
			SingletonMonoBehaviour<GamePause>.Instance.Resume();
		}

		OnOk.Invoke();
	}
}
