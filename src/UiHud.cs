/*
 * Wires the in-game HUD buttons to the quit, new-game and settings flows, and keeps the boneyard
 * and board counters in sync every frame. The home and new-game actions each take one of three
 * paths: an optional medium panel if one is assigned, otherwise a confirmation popup when the
 * current mode state is a saved game, otherwise acting at once. Starting a game goes through a
 * fullscreen banner whose completion callback restores the footer banner and then calls the game
 * controller. Leaving emits a menu-load request to subscribers before loading the menu scene. The
 * HUD also registers as an escape-button handler, so Esc acts like the home button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiHud : MonoBehaviour, IEscButtonHandler
{
    public Button HomeButton;
    public Button NewGameButton;
    public Button SettingsButton;

    public GameObject BoneyardCountParent;
    public Text BoneyardCount;
    public GameObject BoardCountParent;
    public Text BoardCount;

    public UiMediumRectPanel NewGamePanel;
    public UiMediumRectPanel QuitMatchPanel;
    public UiUtilityPanels Utility;
    
    public QuaneRioDominoPopupQuestion PopupQuitConfirmation;
    public QuaneRioDominoPopupQuestion PopupNewGameConfirmation;

    private void Awake()
    {
        HomeButton.onClick.AddListener(OnHomeButton);
        SettingsButton.onClick.AddListener(OnSettingsButton);
        // NewGameButton and QuitMatchPanel are optional. The buttons and popups used without a
        // null check must be assigned, or Awake throws.
        if (NewGameButton != null)
        {
            NewGameButton.onClick.AddListener(OnNewGameButton);            
        }
        PopupQuitConfirmation.OnOk.AddListener(OnPopupQuitConfirmationYes);
        PopupNewGameConfirmation.OnOk.AddListener(OnPopupNewGameYes);
        if (QuitMatchPanel != null)
        {
            // The quit panel's upper button confirms quitting, just like the popup's OK.
            QuitMatchPanel.UiMediumRectEvents.OnUpperButtonPressed.AddListener(OnPopupQuitConfirmationYes);
        }
    }
    
    private void Start()
    {
        // Esc presses reach this HUD through the EscButton handler stack.
        SingletonMonoBehaviour<EscButton>.Instance.PushHandler(this);
        if (NewGamePanel != null)
        {
            // Closing the new-game panel's full banner calls the controller's StartGame directly,
            // bypassing the banner sequence in this class's StartGame.
            NewGamePanel.UiMediumRectEvents.OnFullBannerClose.AddListener(SingletonMonoBehaviour<GameController>.Instance.StartGame);
        }
    }

    void Update()
    {
        // Without a local player, both counters are hidden.
        var myPlayer = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer;
        if (myPlayer)
        {
            var modeConfig = SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeConfig();
            BoneyardCountParent.SetActive(modeConfig.IsBoneyardCounterVisible);
            // Reading activeSelf right after SetActive means the text is written only when the
            // mode config made the counter visible.
            if (BoneyardCountParent.activeSelf)
            {
                BoneyardCount.text = SingletonMonoBehaviour<GameController>.Instance.Mode.Boneyard.Count.ToString();
            }

            BoardCountParent.SetActive(modeConfig.IsBoardCounterVisible);
            if (BoardCountParent.activeSelf)
            {
                // Only the all-fives mode provides a last board score; every other mode shows 0.
                if (SingletonMonoBehaviour<GameController>.Instance.Mode is DominoLogic.GameModeAllFives allFivesMode)
                {
                    BoardCount.text = allFivesMode.LastScoreOnBoard.ToString();
                }
                else
                {
                    BoardCount.text = "0";
                }
            }
        }
        else
        {
            BoneyardCountParent.SetActive(false);
            BoardCountParent.SetActive(false);
        }
    }

    void IEscButtonHandler.OnEscButtonPressed()
    {
        OnHomeButton();
    }

    private void OnHomeButton()
    {
        // A configured quit panel takes precedence. Otherwise a saved game asks for confirmation
        // before leaving, and an unsaved one leaves immediately.
        if (QuitMatchPanel != null)
        {
            QuitMatchPanel.Show();
        }
        else if (SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().IsSavedGame())
        {
            PopupQuitConfirmation.Show();
        }
        else
        {
            LoadMenu();
        }
    }

    private void OnNewGameButton()
    {
        // This uses the same precedence as the home button: panel, then confirmation for a saved
        // game, then starting at once.
        if (NewGamePanel != null)
        {
            NewGamePanel.Show();
        }
        else if (SingletonMonoBehaviour<GameData>.Instance.GetCurrentModeState().IsSavedGame())
        {
            PopupNewGameConfirmation.Show();
        }
        else
        {
            StartGame();
        }
    }

    private void OnSettingsButton()
    {
        Utility.SettingsPanel.Show();
    }

    private void OnPopupQuitConfirmationYes()
    {
        LoadMenu();
    }

    private void OnPopupNewGameYes()
    {
        StartGame();
    }
    
    private void StartGame()
    {
        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.HideFooterBanner();
        // The footer banner is hidden first and is reshown, with a delay, only inside the
        // callback, just before the game actually starts.
        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFullscreenStartGameBanner(delegate()
        {
            SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFooterBannerWithDelay();
            SingletonMonoBehaviour<GameController>.Instance.StartGame();
        });
    }

    private void LoadMenu()
    {
        // Subscribers receive the request before the scene load is started.
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IMenuLoadRequest>((i) => i.OnMenuLoadRequest());
        SingletonMonoBehaviour<SceneLoader>.Instance.Load(SceneType.Menu);
    }
}
