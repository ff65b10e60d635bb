/*
 * Shows the end-of-game result screen. It subscribes to game events in Awake. On IGameFinished it
 * fills the trophy, the scores of both teams and the remove-ads button, then starts a delayed
 * coroutine. After the delay that coroutine plays a win or loss sound, shows the result animation,
 * emits IGameResultScreenShown and runs the banner sequence. Match start or match load stops a
 * pending appearance and hides the screen. The finish reason and win flag stored in OnGameFinished
 * are read later by that coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UiGameResult : MonoBehaviour, IGameFinished, IMatchStart, IMatchLoad
{
    [Header("Trophies")]
    public GameObject WinTrophy;
    public GameObject LoseTrophy;

    [Header("Score")]
    public Text MyTeamScore;
    public Text OppTeamScore;

    [Header("Buttons")]
    public Button PlayAgainButton;
    public Button RemoveAdsButton;
    public Button HomeButton;
    public Button SettingsButton;
    public UiGameResultAnimation AnimationScript;

    [Header("Other")]
    public UiUtilityPanels Utility;
    private Coroutine delayedAppearanceRoutine;

    [Header("Appearance")]
    public float DelayBeforeAppear = 8f;

    private bool isMyTeamWin;
    private GameFinishedReason finishReason;

    private void Awake()
    {
        PlayAgainButton.onClick.AddListener(OnPlayAgain);
        RemoveAdsButton.onClick.AddListener(OnRemoveAds);
        HomeButton.onClick.AddListener(OnHome);
        SettingsButton.onClick.AddListener(OnSettings);

        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
    }

    private void OnDestroy()
    {
        if (SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
        {
            SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
        }
    }

    void IMatchStart.OnMatchStart()
    {
        Hide();
        // OnPlayAgain and BannersSequenceRoutine leave the button disabled, so the next match
        // start is what makes it clickable again.
        PlayAgainButton.interactable = true;
    }

    void IMatchLoad.OnMatchLoad()
    {
        Hide();
    }

    void IGameFinished.OnGameFinished(int winningTeam, GameFinishedReason reason)
    {
        // Scores are read for the local player's team and for Team.GetOpponent of it. Win or loss
        // is decided by comparing winningTeam with the local team, not by the scores.
        int myTeam = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.PlayerReference.Team;
        int myTeamScore = SingletonMonoBehaviour<GameController>.Instance.Mode.GetTeamScore(myTeam);
        int oppTeamScore = SingletonMonoBehaviour<GameController>.Instance.Mode.GetTeamScore(Team.GetOpponent(myTeam));

        isMyTeamWin = winningTeam == myTeam;
        finishReason = reason;

        WinTrophy.SetActive(isMyTeamWin);
        LoseTrophy.SetActive(!isMyTeamWin);
        MyTeamScore.text = myTeamScore.ToString();
        OppTeamScore.text = oppTeamScore.ToString();

        GamePlatformConfig config = SingletonMonoBehaviour<GameData>.Instance.Config.GetPlatformConfig();
        RemoveAdsButton.gameObject.SetActive(config.IsRemoveAdsAvailable);

        Show();
    }

    private void Show()
    {
        delayedAppearanceRoutine = StartCoroutine(DelayedAppearanceRoutine());
    }

    /// <summary>
    /// A coroutine that already finished can be stopped without effect, so the stored handle is not
    /// cleared.
    /// </summary>
    private void Hide()
    {
        if (delayedAppearanceRoutine != null)
        {
            StopCoroutine(delayedAppearanceRoutine);
        }

        AnimationScript.Hide();
    }

    private IEnumerator DelayedAppearanceRoutine()
    {
        // EmptyHand waits the full DelayBeforeAppear (8 s by default). Any other reason waits
        // half that, 4 s.
        if (finishReason == GameFinishedReason.EmptyHand)
        {
            yield return GamePause.Wait(DelayBeforeAppear);
        }
        else
        {
            yield return GamePause.Wait(DelayBeforeAppear / 2f);
        }

        if (isMyTeamWin)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.Play(AudioManager.SoundType.PlayerWin);
        }
        else
        {
            SingletonMonoBehaviour<AudioManager>.Instance.Play(AudioManager.SoundType.EndMatch);
        }

        AnimationScript.Show();

        // Notify subscribers about showing the screen
        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IGameResultScreenShown>(
            (i) => { i.OnGameResultScreenShown(); }
        );

        // Waits for the banner sequence in the same routine, so the whole appearance ends only
        // after any fullscreen banner wait.
        yield return StartCoroutine(BannersSequenceRoutine());
    }

    /// <summary>
    /// Play Again stays disabled while a fullscreen end-game banner may be on screen. The 3 s wait
    /// uses scaled time and only runs when ShowFullscreenEndGameBanner returns true.
    /// </summary>
    private IEnumerator BannersSequenceRoutine()
    {
        PlayAgainButton.interactable = false;

        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.HideFooterBanner();
        if (SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFullscreenEndGameBanner())
        {
            yield return new WaitForSeconds(3f);
        }

        PlayAgainButton.interactable = true;
    }

    private void OnPlayAgain()
    {
        // Disabled so a second click cannot call StartGame again. OnMatchStart turns it back on.
        PlayAgainButton.interactable = false;

        SingletonMonoBehaviour<GameController>.Instance.StartGame();

        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFooterBanner();
    }

    private void OnHome()
    {
        SingletonMonoBehaviour<SceneLoader>.Instance.Load(SceneType.Menu);
    }

    private void OnSettings()
    {
        Utility.SettingsPanel.Show();
    }

    private void OnRemoveAds()
    {
        SingletonMonoBehaviour<QuaneRioDominoUtils>.Instance.RemoveAds();
    }
}
