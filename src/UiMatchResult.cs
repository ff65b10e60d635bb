/*
 * Match result screen driven by game events: a match start or load hides it, and a match finish
 * starts a coroutine that waits AppearanceDelay, fills in the hand and total scores, plays the
 * panel animation and then runs the banner sequence. The coroutine handle is kept so Hide can stop
 * a pending appearance. The Continue button stays disabled while the banner sequence runs.
 * Pressing Continue disables it again until the next match start re-enables it. MREC visibility
 * arrives through SetMrecVisibility, which can also resize the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UiMatchResult : MonoBehaviour, IMatchStart, IMatchLoad, IMatchFinished, IMrecHolder
{
    [Header("My Team")]
    public Text MyTeamTitle;
    public Text MyTeamHand;
    public Text MyTeamTotal;

    [Header("Opp Team")]
    public Text OppTeamTitle;
    public Text OppTeamHand;
    public Text OppTeamTotal;

    [Header("Continue")]
    public Button ContinueButton;

    [Header("Appearance")]
    public float AppearanceDelay;

    public float MinPanelWidth = 520;
    public float MaxPanelWidth = 640;
    public UiMatchResultAnimation AnimationScript;
    public bool ShowHandScoreDifference;
	
	[Header("Panel size by MREC")]
	public Canvas Canvas;
	public bool AdjustPanelWidth;
	public RectTransform Panel;

	[Header("Middle Banner Placeholder")]
	public MediumRectPlaceholder MrecPlaceholder;

    Coroutine delayedAppearanceRoutine;

    void Awake()
    {
        ContinueButton.onClick.AddListener(OnContinue);

        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Subscribe(this);
    }

    void OnDestroy()
    {
        // The Unity null check skips unsubscribing when the dispatcher is already destroyed during
        // teardown.
        if(SingletonMonoBehaviour<GameEventsDispatcher>.Instance)
            SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Unsubscribe(this);
		
		MrecResolver.SetActive(this, false);
    }

    void IMatchStart.OnMatchStart()
    {
        Hide();
        ContinueButton.interactable = true;
    }

    void IMatchLoad.OnMatchLoad()
    {
        Hide();
    }

    void IMatchFinished.OnMatchFinished(int betterTeam)
    {
        Show();
    }

    void Show()
    {
        delayedAppearanceRoutine = StartCoroutine(DelayedAppearanceRoutine());
    }

    void Hide()
    {
        // Stops an appearance that is still waiting out its delay, so a match restarted early does
        // not pop the old result up.
        if (delayedAppearanceRoutine != null)
            StopCoroutine(delayedAppearanceRoutine);

        AnimationScript.Hide();
		
		MrecResolver.SetActive(this, false);
		
        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFooterBanner();
    }

    IEnumerator DelayedAppearanceRoutine()
    {
        // Waits through GamePause, which does not count paused time.
        yield return GamePause.Wait(AppearanceDelay);

        SingletonMonoBehaviour<AudioManager>.Instance.Play(AudioManager.SoundType.EndMatch);

        UpdateData();
        AnimationScript.Show();

        SingletonMonoBehaviour<GameEventsDispatcher>.Instance.Emit<IMatchResultScreenShown>(i => i.OnMatchResultScreenShown());
		
		yield return StartCoroutine(BannersSequenceRoutine());
    }

    void UpdateData()
    {
        int myTeam = SingletonMonoBehaviour<ActorControllerRegistry>.Instance.MyPlayer.PlayerReference.Team;

        int myTeamHand = SingletonMonoBehaviour<GameController>.Instance.Mode.GetTeamHandsValue(myTeam);
        int myTeamTotal = SingletonMonoBehaviour<GameController>.Instance.Mode.GetTeamScore(myTeam);
        int oppTeam = Team.GetOpponent(myTeam);
        int oppTeamHand = SingletonMonoBehaviour<GameController>.Instance.Mode.GetTeamHandsValue(oppTeam);
        int oppTeamTotal = SingletonMonoBehaviour<GameController>.Instance.Mode.GetTeamScore(oppTeam);

        if (ShowHandScoreDifference)
        {
            // Only the positive difference is shown, on one side. My hand 12 against 5 gives
            // difference 7, so mine shows 0 and theirs shows 7. My hand 4 against 9 gives -5, so
            // mine shows 5 and theirs shows 0. Equal hands show 0 on both.
            int difference = myTeamHand - oppTeamHand;
            MyTeamHand.text = difference <= 0 ? Mathf.Abs(difference).ToString() : "0";
            OppTeamHand.text = difference <= 0 ? "0" : difference.ToString();
        }
        else
        {
            MyTeamHand.text = myTeamHand.ToString();
            OppTeamHand.text = oppTeamHand.ToString();
        }

        MyTeamTotal.text = myTeamTotal.ToString();
        OppTeamTotal.text = oppTeamTotal.ToString();
    }

    IEnumerator BannersSequenceRoutine()
    {
        // Continue stays disabled from here until the optional fullscreen banner's three seconds
        // have passed.
        ContinueButton.interactable = false;

        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.HideFooterBanner();
        
		MrecResolver.SetActive(this, true);
		
        if (SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFullscreenEndGameBanner())
            yield return new WaitForSeconds(3);

        ContinueButton.interactable = true;
    }

    void OnContinue()
    {
        // Disabling blocks repeated clicks; OnMatchStart turns the button back on.
        ContinueButton.interactable = false;

        SingletonMonoBehaviour<GameController>.Instance.StartMatch();
    }

    void IMrecHolder.SetMrecVisibility(bool visible)
    {
		if(visible)
		{
			bool mrecShown = MrecPlaceholder.TryToShowMiddleRectBanner();
			// The panel width follows whether the banner actually appeared.
			MaybeAdjustPanelWidth(mrecShown);
		}
		else
		{
			// The Unity null check skips hiding when the banner singleton no longer exists.
			if(SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance)
				SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.HideMiddleRectBanner();
		}
    }
	
	void MaybeAdjustPanelWidth(bool withMrec)
	{
		if (!AdjustPanelWidth)
			return;
		
		if(withMrec)
		{
			var mrecSize = QuaneRioDominoBanners.GetMRECSizeUI(Canvas);
			// With the default limits of 520 and 640, an MREC 300 wide gives 520, and one 600 wide
			// gives 600.
			Panel.sizeDelta = new Vector2(Mathf.Clamp(mrecSize.x, MinPanelWidth, MaxPanelWidth), Panel.sizeDelta.y);
		}
		else
		{
			// Without a banner the canvas width is clamped instead, so a canvas 1080 wide gives
			// 640 with the defaults.
			Panel.sizeDelta = new Vector2(Mathf.Clamp(Canvas.GetComponent<RectTransform>().rect.width, MinPanelWidth, MaxPanelWidth), Panel.sizeDelta.y);
		}
	}
}
