/*
 * In-scene two-button popup used by QuaneRioDominoPopupQuestion: Show sets the four texts, keeps
 * both callbacks and pushes itself onto the EscButton handler stack. Either button hides the
 * content and pops the handler before running its callback, so a callback that shows another popup
 * has its handler pushed after this one is removed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UiQuaneRioDominoPopupQuestionFake : SingletonMonoBehaviour<UiQuaneRioDominoPopupQuestionFake>, IEscButtonHandler
{
	public GameObject Content;

	public Text Title;
	public Text Text;
	public Button ButtonOk;
	public Text ButtonOkText;
	public Button ButtonCancel;
	public Text ButtonCancelText;

	private Action onOk;
	private Action onCancel;

	protected override void OnAwake()
	{
		ButtonOk.onClick.AddListener(OnButtonOk);
		ButtonCancel.onClick.AddListener(OnButtonCancel);
	}

	public void Show(string title, string text, string buttonOkText, Action onOk, string buttonCancelText, Action onCancel)
	{
		Content.SetActive(true);

		Title.text = title;
		Text.text = text;

		ButtonOkText.text = buttonOkText;
		this.onOk = onOk;

		ButtonCancelText.text = buttonCancelText;
		this.onCancel = onCancel;

        SingletonMonoBehaviour<EscButton>.Instance.PushHandler(this);
	}

	private void OnButtonOk()
	{
		Content.SetActive(false);

        SingletonMonoBehaviour<EscButton>.Instance.PopHandler();

		if (onOk != null)
		{
			onOk();
		}
	}

	private void OnButtonCancel()
	{
		Content.SetActive(false);

        SingletonMonoBehaviour<EscButton>.Instance.PopHandler();

		if (onCancel != null)
		{
			onCancel();
		}
	}

	/// <summary>
	/// Escape counts as cancel, never as OK.
	/// </summary>
	void IEscButtonHandler.OnEscButtonPressed()
	{
		OnButtonCancel();
	}
}
