/*
 * Drives the setup panel where the player picks the number of players and the goal score for the
 * current game mode, and offers to continue a saved game. Show switches between the continue
 * layout and the closable layout, copies the saved mode state and config into the toggles, plays
 * the show animation and pushes itself as the Esc handler. Hide reverses the animation and pops
 * that handler. The buttons only raise UnityEvents. Other code reads the choice afterwards through
 * GetSelectedNumberOfPlayers and GetSelectedGoalScores.
 */
using DominoLogic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UiGameModeSetup : MonoBehaviour, IEscButtonHandler
{
    public UiGameModeSetupAnim Anim;
    public UiUtilityPanels Utility;

    [Header("Continue Section")]
    public GameObject ContinueContent;
    public UnityEngine.UI.Button ContinueButton;

    [Header("Number of Player Toggles")]
    public Toggle PlayersNum2;
    public Toggle PlayersNum4;

    [Header("Goal Score Toggles")]
    public Toggle[] GoalScoreOptions;
    public Text[] GoalScoreOptionTexts;

    [Header("Buttons")]
    public Button CloseButton;
    public Button PlayGameModeButton;
    public Text PlayGameModeText;

    [Header("Events")]
    public UnityEvent OnStartGame;
    public UnityEvent OnContinueGame;
    public UnityEvent OnClosePanel;

    /// <summary>
    /// With askToContinue the close button is hidden, and OnEscButtonPressed checks that button, so
    /// Esc cannot dismiss the continue prompt.
    /// </summary>
    public void Show(bool askToContinue = false)
    {
        if (askToContinue)
        {
            ContinueContent.SetActive(true);
            CloseButton.gameObject.SetActive(false);
        }
        else
        {
            ContinueContent.SetActive(false);
            CloseButton.gameObject.SetActive(true);
        }

        UpdateData();
        Anim.PlayShow();

        SingletonMonoBehaviour<EscButton>.Instance.PushHandler(this);
    }

    /// <summary>
    /// Re-enables ContinueButton, which OnContinue and OnPlayGameMode disable, so the next Show
    /// starts with it usable.
    /// </summary>
    public void Hide()
    {
        Anim.PlayHide();
        ContinueButton.interactable = true;

        SingletonMonoBehaviour<EscButton>.Instance.PopHandler();
    }

    /// <summary>
    /// Returns 2 when either toggle is unassigned. With both assigned, it throws if neither is on,
    /// for example when the saved NumberOfPlayers was neither 2 nor 4.
    /// </summary>
    public int GetSelectedNumberOfPlayers()
    {
        if (PlayersNum2 != null && PlayersNum4 != null)
        {
            if (PlayersNum2.isOn)
            {
                return 2;
            }
            else if (PlayersNum4.isOn)
            {
                return 4;
            }
            else
            {
                throw new Exception("No selected Number of Players toggle!");
            }
        }

        // Default behaviour
        return 2;
    }

    /// <summary>
    /// Toggle i maps to GoalsScoreOptions[i] of the current config, so the toggle array must follow
    /// the config's order.
    /// </summary>
    public int GetSelectedGoalScores()
    {
        for (int i = 0; i < GoalScoreOptions.Length; i++)
        {
            if (GoalScoreOptions[i].isOn)
            {
                return SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeConfig().GoalsScoreOptions[i];
            }
        }
        throw new Exception("No selected Goal Score toggle!");
    }

    private void Awake()
    {
        CloseButton.onClick.AddListener(OnClose);
        PlayGameModeButton.onClick.AddListener(OnPlayGameMode);
        ContinueButton.onClick.AddListener(OnContinue);
    }

    void IEscButtonHandler.OnEscButtonPressed()
    {
        if (CloseButton.gameObject.activeSelf)
        {
            OnClose();
        }
    }

    private void OnClose()
    {
        Hide();

        if (OnClosePanel != null)
        {
            OnClosePanel.Invoke();
        }
    }

    private void OnContinue()
    {
        if (OnContinueGame != null)
        {
            // Disabled before invoking so a second click cannot fire the event again. It is only
            // re-enabled in Hide, and if the event is null the button stays usable.
            ContinueButton.interactable = false;

            OnContinueGame.Invoke();
        }
    }

    private void OnPlayGameMode()
    {
        if (OnStartGame != null)
        {
            ContinueButton.interactable = false;

            OnStartGame.Invoke();
        }
    }

    private void UpdateData()
    {
        GameStateMode modeState = SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState();
        int scoreToWin = modeState.GoalScore;
        int numberOfPlayers = modeState.NumberOfPlayers;

        GameModeConfig modeConfig = SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeConfig();
        PlayGameModeText.text = modeConfig.LocalizedName;

        // Set selected goal score
        for (int i = 0; i < modeConfig.GoalsScoreOptions.Count; i++)
        {
            GoalScoreOptionTexts[i].text = modeConfig.GoalsScoreOptions[i].ToString();

            if (scoreToWin == modeConfig.GoalsScoreOptions[i])
            {
                GoalScoreOptions[i].isOn = true;
            }
            else
            {
                GoalScoreOptions[i].isOn = false;
            }
        }

        // Set selected number of players
        if (PlayersNum2 != null)
        {
            PlayersNum2.isOn = numberOfPlayers == 2;
        }
        if (PlayersNum4 != null)
        {
            PlayersNum4.isOn = numberOfPlayers == 4;
        }
    }
}
