/*
 * In-scene one-button popup used by QuaneRioDominoPopup in the editor or when the native alert
 * throws. Show fills the texts, keeps the callback and pushes itself onto the EscButton handler
 * stack; the OK button or escape hides it, pops the handler, then runs the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UiQuaneRioDominoPopupFake : SingletonMonoBehaviour<UiQuaneRioDominoPopupFake>, IEscButtonHandler
{
	public GameObject Content;

	public Text Title;
	public Text Text;
	public Button ButtonOk;
	public Text ButtonOkText;

	private Action onOk;

	protected override void OnAwake()
	{
		ButtonOk.onClick.AddListener(OnButtonOk);
	}

	public void Show(string title, string text, string buttonOkText, Action onOk)
	{
		Content.SetActive(true);

		Title.text = title;
		Text.text = text;

		ButtonOkText.text = buttonOkText;

		// Only one callback is kept; a second Show before closing replaces it and pushes the
		// handler again.
		this.onOk = onOk;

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

	void IEscButtonHandler.OnEscButtonPressed()
	{
		OnButtonOk();
	}
}
