/*
 * Drives the settings panel. Awake wires each button and toggle once, Show copies the current
 * Settings into the toggles and shows or hides rows using the platform config, and the handlers
 * write changes back. The optional game mode setup path checks for a saved game, may ask for
 * confirmation, and then restarts behind a fullscreen banner. Ten taps on the version label open
 * the debug menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UiUtilitySettings : UiUtilityPanel
{
    /// <summary>
    /// Number of version taps that opens DebugMenu.
    /// </summary>
    private const int ClickCountToShowFirebaseToken = 10;
    
    public GameObject Content;
    public Button ContactUsButton;
    public Button GameModeSetupButton;
    public GameObject GameModeSetupParent;
    public Toggle SoundToggle;
    public Toggle HighlightMatchingTilesToggle;
    public GameObject HighlightMatchingTilesParent;
    public Toggle ShowScoringHintsToggle;
    public GameObject ShowScoringHintsParent;
    public Button ColorSwitcherButton;
    public Button TutorialButton;
    public Button ScoresButton;
    public Button RemoveAdsButton;
    public GameObject RemoveAdsButtonParent;
    public Button RestoreProductsButton;
    public GameObject RestoreProductsButtonParent;
    public Button PolicyButton;
    public Button VersionButton;
    public UiUtilityPanels Utility;
    public UiDebugPanelMenu DebugMenu;

    [Header("Game Mode Setup")]
    public UiGameModeSetup GameModeSetupPanel;
    public QuaneRioDominoPopupQuestion PopupRestartGame;
    
    [Header("Localization")]
    public LocalizationString VersionPrefix;
    
    public Text VersionName;
    
    /// <summary>
    /// Reset on every Show and each time the threshold is reached.
    /// </summary>
    private int versionClickCounter;

    /// <summary>
    /// Every referenced button and toggle must be assigned, because only GameModeSetupPanel is
    /// checked for null.
    /// </summary>
    protected override void Awake()
    {
        ContactUsButton.onClick.AddListener(OnContactUs);
        GameModeSetupButton.onClick.AddListener(OnGameModeSetup);
        SoundToggle.onValueChanged.AddListener(OnSoundToggle);
        HighlightMatchingTilesToggle.onValueChanged.AddListener(OnHighlightMatchingTilesToggle);
        ShowScoringHintsToggle.onValueChanged.AddListener(OnShowScoringHintsToggle);
        ColorSwitcherButton.onClick.AddListener(OnColorSwitcher);
        TutorialButton.onClick.AddListener(OnTutorial);
        ScoresButton.onClick.AddListener(OnScores);
        RemoveAdsButton.onClick.AddListener(OnRemoveAds);
        RestoreProductsButton.onClick.AddListener(OnRestoreProducts);
        PolicyButton.onClick.AddListener(OnPolicy);
        VersionButton.onClick.AddListener(OnVersion);
        
        // Set once, as the prefix, a space, then Application.version.
        VersionName.text = VersionPrefix + " " + Application.version;
        
        // PopupRestartGame is only used through the setup path, so its listener is added only when
        // that panel exists.
        if (GameModeSetupPanel)
        {
            GameModeSetupPanel.OnStartGame.AddListener(OnGameModeSetupStartGame);
            PopupRestartGame.OnOk.AddListener(OnPopupGameRestartOk);
        }

        base.Awake();
    }

    public override void Show()
    {
        GameModeSetupParent.SetActive(GameModeSetupPanel != null);
        // Content is activated only after these assignments, so when it was hidden the activeSelf
        // checks in the handlers ignore the onValueChanged calls these writes raise, and no
        // Changed flag is set.
        SoundToggle.isOn = Settings.Instance.IsSound;
        HighlightMatchingTilesToggle.isOn = Settings.Instance.HighlightMatchingTiles;
        ShowScoringHintsToggle.isOn = Settings.Instance.ShowScoringHints;
        var platformConfig = GameData.Instance.Config.GetPlatformConfig();
        RemoveAdsButtonParent.SetActive(platformConfig.IsRemoveAdsAvailable);
        RestoreProductsButtonParent.SetActive(platformConfig.IsRestorePurchasesAvailable);
        // Both hint rows share one condition: the platform uses the new hint system and Settings
        // allows these options.
        var showHints = platformConfig.IsNewHintSystem && Settings.Instance.ShowHintSystemOptionsInSettings;
        ShowScoringHintsParent.SetActive(showHints);
        HighlightMatchingTilesParent.SetActive(showHints);
        versionClickCounter = 0;
        
        Content.SetActive(true);
        
        base.Show();
    }

    public override void Hide()
    {
        Content.SetActive(false);
        
        base.Hide();
    }

    public override UtilityPanelType GetPanelType()
    {
        return UtilityPanelType.Settings;
    }

    private void OnContactUs()
    {
        QuaneRioDominoUtils.Instance.ContactCompany();
    }

    private void OnGameModeSetup()
    {
         if (GameModeSetupPanel)
         {
             GameModeSetupPanel.Show(false);
         }
    }

    private void OnSoundToggle(bool value)
    {
        // Ignores changes made while the panel content is hidden, such as the ones Show makes.
        if (!Content.activeSelf)
        {
            return;
        }

        Settings.Instance.IsSound = value;
    }

    private void OnHighlightMatchingTilesToggle(bool value)
    {
        if (!Content.activeSelf)
        {
            return;
        }


        Settings.Instance.HighlightMatchingTiles = value;
        // Records that the player changed this option, apart from its value.
        Settings.Instance.HighlightMatchingTilesChanged = true;
    }
   
    private void OnShowScoringHintsToggle(bool value)
    {
        if (!Content.activeSelf)
        {
            return;
        }

        Settings.Instance.ShowScoringHints = value;
        Settings.Instance.ShowScoringHintsChanged = true;
    }

   
    private void OnColorSwitcher()
    {
        // Goes through the base singleton, so it works with whichever skin is active.
        UiSkinSwitcher.Instance.SwitchColor();
    }

    private void OnTutorial()
    {
        Utility.TutorialPanel.Show();
    }

    private void OnScores()
    {
        Utility.ScoresPanel.Show();
    }

    private void OnRemoveAds()
    {
        QuaneRioDominoUtils.Instance.RemoveAds();
    }

    private void OnRestoreProducts()
    {
        QuaneRioDominoUtils.Instance.RestorePurchase();
    }

    private void OnPolicy()
    {
        Utility.PolicyPanel.Show();
    }

    private void OnVersion()
    {
        versionClickCounter++;

        // Example: taps 1 to 9 do nothing; tap 10 opens DebugMenu, if one is assigned, and resets
        // the count, so ten more taps are needed.
        if (versionClickCounter >= ClickCountToShowFirebaseToken)
        {
            if (DebugMenu)
            {
                DebugMenu.Show();
            }

            versionClickCounter = 0;
        }
    }
    
    private void OnGameModeSetupStartGame()
    {
        // With a saved game the popup asks first, and its OK leads to RestartGame; otherwise the
        // restart happens at once.
        if (GameData.Instance.GetCurrentModeState().IsSavedGame())
        {
            
            PopupRestartGame.Show();
        }
        else
        {
            RestartGame();
        }
    }

    private void OnPopupGameRestartOk()
    {
        RestartGame();
    }
    
    /// <summary>
    /// Only reached through the setup handlers, which are wired only when GameModeSetupPanel
    /// exists, so it is used without a null check.
    /// </summary>
    private void RestartGame()
    {
        QuaneRioDominoBanners.Instance.HideFooterBanner();
        QuaneRioDominoBanners.Instance.ShowFullscreenStartGameBanner(() =>
        {
            // Runs after the fullscreen banner, and writes the chosen player count and goal score
            // before StartGame so the new game uses them.
            var state = GameData.Instance.GetCurrentModeState();
            state.NumberOfPlayers = GameModeSetupPanel.GetSelectedNumberOfPlayers();
            state.GoalScore = GameModeSetupPanel.GetSelectedGoalScores();
            GameController.Instance.StartGame();
            GameModeSetupPanel.Hide();
            Utility.HideAll();
            // Brings back the footer banner hidden before the fullscreen one.
            QuaneRioDominoBanners.Instance.ShowFooterBannerWithDelay();
        });
    }
}
