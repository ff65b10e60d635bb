/*
 * Either answer resumes the game before invoking its own UnityEvent, so OnOk and OnCancel
 * listeners run with the game unpaused. Title, text and both button labels come from
 * LocalizationString fields set in the inspector, and the pause step is skipped when no GamePause
 * instance exists.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Two-button variant of QuaneRioDominoPopup with the same editor and native-failure fallback.
/// </summary>
public class QuaneRioDominoPopupQuestion : MonoBehaviour
{
	[Header("Appearance")]
	public LocalizationString Title;
	public LocalizationString Text;
	public LocalizationString ButtonTextOk;
	public LocalizationString ButtonTextCancel;

	[Header("Events")]
	public UnityEvent OnOk;
	public UnityEvent OnCancel;

	public void Show()
	{
		if (Application.isEditor)
		{
			if (SingletonMonoBehaviour<GamePause>.Instance)
			{
				SingletonMonoBehaviour<GamePause>.Instance.Pause();
			}

			SingletonMonoBehaviour<UiQuaneRioDominoPopupQuestionFake>.Instance.Show(Title, Text,
				ButtonTextOk, OnButtonOk,
				ButtonTextCancel, OnButtonCancel);
		}
		else
		{
			if (SingletonMonoBehaviour<GamePause>.Instance)
			{
				SingletonMonoBehaviour<GamePause>.Instance.Pause();
			}

			try
			{
				FMAlert.GetInstance().showQuestionAlert(Title, Text,
					ButtonTextOk, OnButtonOk,
					ButtonTextCancel, OnButtonCancel);
			}
			catch (Exception e)
			{
				// If the native alert throws, the in-scene popup is shown with the same callbacks;
				// pausing already happened, so either answer there still resumes the game.
				Debug.LogError("Native popup exception: " + e);
				SingletonMonoBehaviour<UiQuaneRioDominoPopupQuestionFake>.Instance.Show(Title, Text,
					ButtonTextOk, OnButtonOk,
					ButtonTextCancel, OnButtonCancel);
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

	/// <summary>
	/// Cancel mirrors OK: resume first, then invoke the event.
	/// </summary>
	private void OnButtonCancel()
	{
		if (SingletonMonoBehaviour<GamePause>.Instance)
		{
			SingletonMonoBehaviour<GamePause>.Instance.Resume();
		}

		OnCancel.Invoke();
	}
}
