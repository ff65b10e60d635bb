/*
 * Drives the main menu. Awake labels one button per configured game mode and wires the
 * utility-panel buttons, the game-mode setup panel and both popup families. Start hides the
 * mid-rect banner, registers the menu as the escape handler and plays the intro animation.
 * Pressing a mode button disables all mode buttons and stores the chosen mode in shared GameData
 * state. It then offers to continue a saved game, opens the setup panel, or goes straight to
 * loading. Routes that start play end in ProceedToLoadGameScene, and OnGameModeSetupClose
 * re-enables the mode buttons when the flow is backed out of.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UiMenu : MonoBehaviour, IEscButtonHandler
{
	public UiMenuButton[] Buttons;
	public Button OpenSettings;
	public Button OpenTutorial;
	public Button OpenScores;
	public Animator MenuAnimator;
	public UiUtilityPanels Utility;
	public UiGameModeSetup GameModeSetup;
	[Header("Native Popup")]
	public QuaneRioDominoPopupQuestion PopupContinueGame;
	public QuaneRioDominoPopupQuestion PopupQuitGame;
	[Header("MRect Popup")]
	public UiMediumRectPanel MRectPopupContinue;
	public UiMediumRectPanel MRectPopupQuitGame;

	private void Awake()
	{
		// Buttons is indexed by position in this list, so it needs at least as many entries as the
		// configured order. With three modes, Buttons[0..2] get a label and a listener, and any
		// extra buttons keep their scene text and get no listener.
		List<GameModeType> menuButtonsOrder = SingletonMonoBehaviour<GameData>.Instance.Config.MenuButtonsOrder;
		for (int i = 0; i < menuButtonsOrder.Count; i++)
		{
			// This per-iteration local is what the delegate captures, so each button passes its
			// own mode when clicked.
			GameModeType gameMode = menuButtonsOrder[i];
			GameModeConfig gameModeConfig = SingletonMonoBehaviour<GameData>.Instance.Config.GetGameMode(gameMode);
			Buttons[i].Init(gameModeConfig.LocalizedName, delegate
			{
				OnButtonStartGame(gameMode);
			});
		}
		OpenSettings.onClick.AddListener(delegate
		{
			Utility.SettingsPanel.Show();
		});
		OpenTutorial.onClick.AddListener(delegate
		{
			Utility.TutorialPanel.Show();
		});
		OpenScores.onClick.AddListener(delegate
		{
			Utility.ScoresPanel.Show();
		});
		GameModeSetup.OnStartGame.AddListener(OnGameModeSetupStartNewGame);
		GameModeSetup.OnClosePanel.AddListener(OnGameModeSetupClose);
		// Both popup sets are wired here; OnButtonStartGame and the escape handler use the
		// medium-rect popup when it is assigned and fall back to the native one otherwise.
		SetupNativePopups();
		SetupMRectPopups();
	}

	private void Start()
	{
		SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.HideMiddleRectBanner();
		// With this handler pushed, the escape key opens the quit popup while the menu is on top.
		SingletonMonoBehaviour<EscButton>.Instance.PushHandler(this);
		SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit(delegate(IMenuLoaded i)
		{
			i.OnMenuLoaded();
		});
		StartInitialMenuAnimation();
	}

	private void SetupNativePopups()
	{
		PopupContinueGame.OnOk.AddListener(ProceedToLoadGameScene);
		PopupContinueGame.OnCancel.AddListener(OnPopupStartNewGame);
		PopupQuitGame.OnOk.AddListener(OnPopupQuitGame);
	}

	private void SetupMRectPopups()
	{
		// The medium-rect popups are optional; when one is unassigned, nothing is wired for it and
		// the native popup is used instead.
		if (MRectPopupContinue)
		{
			MRectPopupContinue.UiMediumRectEvents.OnUpperButtonPressed.AddListener(ProceedToLoadGameScene);
			MRectPopupContinue.UiMediumRectEvents.OnBottomButtonPressed.AddListener(OnPopupStartNewGame);
            // Escaping this popup only re-enables the mode buttons that OnButtonStartGame
            // disabled; the stored current mode stays as set.
            MRectPopupContinue.UiMediumRectEvents.OnEscapePressed.AddListener(OnGameModeSetupClose);
        }
		if (MRectPopupQuitGame)
		{
			MRectPopupQuitGame.UiMediumRectEvents.OnUpperButtonPressed.AddListener(OnPopupQuitGame);
            MRectPopupQuitGame.UiMediumRectEvents.OnEscapePressed.AddListener(OnGameModeSetupClose);
        }
	}

	private void StartInitialMenuAnimation()
	{
		MenuAnimator.SetTrigger("OnLogoInit");
	}

	/// <summary>
	/// The buttons are disabled first so a second tap cannot start another flow while a popup or
	/// the setup panel is open.
	/// </summary>
	private void OnButtonStartGame(GameModeType modeType)
	{
		foreach (UiMenuButton uiMenuButton in Buttons)
		{
			uiMenuButton.Disable();
		}
		SingletonMonoBehaviour<GameData>.Instance.State.CurrentModeType = modeType;
		// The saved-game check reads the state of the mode stored on the previous line, so these
		// two steps must stay in this order.
		if (SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().IsSavedGame())
		{
			if (MRectPopupContinue != null)
			{
				MRectPopupContinue.Show();
			}
			else
			{
				PopupContinueGame.Show();
			}
		}
		else if (SingletonMonoBehaviour<GameData>.Instance.Config.ShowGameSetupOnPlayButtons)
		{
			GameModeSetup.Show(false);
		}
		else
		{
			ProceedToLoadGameScene();
		}
	}

	void IEscButtonHandler.OnEscButtonPressed()
	{
        if (MRectPopupQuitGame != null)
        {
            MRectPopupQuitGame.Show();
        }
        else
        {
            PopupQuitGame.Show();
        }
	}

	private void OnPopupQuitGame()
	{
		Application.Quit();
	}

	private void OnPopupStartNewGame()
	{
		// Declining to continue either opens the setup panel, where the save is cleared only once
		// the player confirms, or clears the save at once and loads.
		if (SingletonMonoBehaviour<GameData>.Instance.Config.ShowGameSetupOnPlayButtons)
		{
			GameModeSetup.Show(false);
		}
		else
		{
			ClearSavedAndStartNewGame();
		}
	}

	private void OnGameModeSetupStartNewGame()
	{
		// The selected player count and goal score are written into the current mode's state
		// before the save is cleared and the scene is loaded.
		GameStateMode currentModeState = SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState();
		currentModeState.NumberOfPlayers = GameModeSetup.GetSelectedNumberOfPlayers();
		currentModeState.GoalScore = GameModeSetup.GetSelectedGoalScores();
		ClearSavedAndStartNewGame();
	}

	private void OnGameModeSetupClose()
	{
		foreach (UiMenuButton uiMenuButton in Buttons)
		{
			uiMenuButton.Activate();
		}
	}

	private void ClearSavedAndStartNewGame()
	{
		SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().ClearSavedGame();
		ProceedToLoadGameScene();
	}

	private void ProceedToLoadGameScene()
    {
        // On the first session the game scene loads directly with no fullscreen banner; the flag
        // is cleared first, so later calls take the banner path.
        if (SingletonMonoBehaviour<Settings>.Instance.IsFirstSession)
        {
            SingletonMonoBehaviour<Settings>.Instance.IsFirstSession = false;
            SingletonMonoBehaviour<SceneLoader>.Instance.Load(SceneType.Game);
        }
        else
        {
            SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.HideFooterBanner();
            // The banner service is handed this callback, so the scene load and the delayed footer
            // banner happen only when it invokes it.
            System.Action behaviourBeforeCloseFakeFullscreen = delegate
            {
                SingletonMonoBehaviour<SceneLoader>.Instance.Load(SceneType.Game);
                SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFooterBannerWithDelay();
            };
            SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFullscreenStartGameBanner(behaviourBeforeCloseFakeFullscreen);
        }
	}
}
