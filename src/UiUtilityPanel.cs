/*
 * Base for panels that pause the game and take the escape key while shown. Show and Hide act only
 * on a real visibility change, pausing or resuming when a GamePause exists and pushing or popping
 * this panel as the escape handler. Repeated calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UiUtilityPanel : MonoBehaviour, IEscButtonHandler
{
	public Button CloseButton;

	public bool IsVisible { get; private set; }

	protected virtual void Awake()
	{
		CloseButton.onClick.AddListener(OnCloseButton);
	}

	public virtual void Show()
	{
		if (!IsVisible)
		{
			IsVisible = true;
			SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit(delegate(IUtilityPanelShown i)
			{
				i.OnUtilitySettingsShown(GetPanelType());
			});
			if (SingletonMonoBehaviour<GamePause>.Instance)
			{
				SingletonMonoBehaviour<GamePause>.Instance.Pause();
			}
			// Hide pops one handler to balance this push.
			SingletonMonoBehaviour<EscButton>.Instance.PushHandler(this);
		}
	}

	public virtual void Hide()
	{
		if (IsVisible)
		{
			IsVisible = false;
			if (SingletonMonoBehaviour<GamePause>.Instance)
			{
				SingletonMonoBehaviour<GamePause>.Instance.Resume();
			}
			SingletonMonoBehaviour<EscButton>.Instance.PopHandler();
		}
	}

	public virtual void OnCloseButton()
	{
		Hide();
	}

	void IEscButtonHandler.OnEscButtonPressed()
	{
		Hide();
	}

	/// <summary>
	/// Each subclass reports its type, which Show passes to IUtilityPanelShown listeners.
	/// </summary>
	public abstract UtilityPanelType GetPanelType();
}
