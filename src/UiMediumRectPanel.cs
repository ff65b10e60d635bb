/*
 * Modal panel that slides up and fades in, pausing the game, hiding the footer banner and taking
 * the escape key. Once the fade-in ends it passes itself to MrecResolver.SetActive with true, and
 * SetMrecVisibility then shows or hides the middle banner in its placeholder. Both buttons and
 * escape close the panel. Closing reverses the slide and fade, releases escape, resumes the game
 * and clears its MrecResolver entry. The upper button can also request a fullscreen start-game
 * banner.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script that handles the Appearance/disappearence of the MediumRectPanel
/// </summary>
public class UiMediumRectPanel : MonoBehaviour, IEscButtonHandler, IMrecHolder
{
    public GameObject Content; //!< main content holder
    public CanvasGroup ContentCanvasGroup; //!< used to fade out
    public RectTransform Panel; //!< main bg panel

    public float AppearTime; //!< time that takes to appear
    public bool ShowBottomBannerWhenHide; //!< whether the footer banner is shown again when the panel hides

	[Tooltip("if this pop up shows a fullbanner intertistial when the upper button is pressed")]
	public bool TriggersFullBanner;
    public UiMediumRectPanelEvents UiMediumRectEvents =  new UiMediumRectPanelEvents();
	
	public MediumRectPlaceholder MediumRect = new MediumRectPlaceholder();

    void Awake()
    {
        // Registered first, so on the upper button OnUpperButtonPressed, and with it
        // ShowFullBanner, runs before Hide.
        UiMediumRectEvents.InitializeButtons();
		
        UiMediumRectEvents.OnUpperButtonPressed.AddListener(ShowFullBanner);
        UiMediumRectEvents.ButtonUp.onClick.AddListener(Hide);
        UiMediumRectEvents.ButtonDown.onClick.AddListener(Hide);
        UiMediumRectEvents.OnEscapePressed.AddListener(Hide);
    }
    
    void OnDestroy()
    {
        MrecResolver.SetActive(this, false);
    }
	
	public void Show()
    {
        Content.SetActive(true);
        // The placeholder stays off until the fade-in completes and the banner is requested.
        MediumRect.BannerPlaceholderLE.gameObject.SetActive(false);

        // Starts one panel height below its resting spot at zero.
        Panel.anchoredPosition = new Vector2(0, -Panel.rect.height);
        LeanTween.move(Panel, Vector3.zero, AppearTime);

        ContentCanvasGroup.alpha = 0;
        LeanTween.alphaCanvas(ContentCanvasGroup, 1, AppearTime).setOnComplete(OnShowPanelEnd);

        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.HideFooterBanner();
        SingletonMonoBehaviour<EscButton>.Instance.PushHandler(this);
        
		// The Unity null check lets the panel open where no GamePause exists.
		if(SingletonMonoBehaviour<GamePause>.Instance)
			SingletonMonoBehaviour<GamePause>.Instance.Pause();

        UiMediumRectEvents.DisableButtons();
        UiMediumRectEvents.ActivateButtonsWithDelay();
    }

    public void Hide()
    {
        // A fade-in still running is cancelled, so its end does not show the banner.
        LeanTween.cancel(ContentCanvasGroup.gameObject);
        Panel.anchoredPosition = Vector3.zero;
        LeanTween.move(Panel, new Vector2(0, -Panel.rect.height), AppearTime);

        ContentCanvasGroup.alpha = 1;
        LeanTween.alphaCanvas(ContentCanvasGroup, 0, AppearTime).setOnComplete(() => Content.SetActive(false));

        SingletonMonoBehaviour<EscButton>.Instance.PopHandler();
        
		MrecResolver.SetActive(this, false);
		
		if (ShowBottomBannerWhenHide) {
			SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFooterBanner();
			// The footer banner is requested both at once and with a delay.
			SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFooterBannerWithDelay();
		}
		
		if(SingletonMonoBehaviour<GamePause>.Instance)
			SingletonMonoBehaviour<GamePause>.Instance.Resume();
        
        UiMediumRectEvents.DisableButtons();
    }

    private void ShowFullBanner()
    {
        if(TriggersFullBanner)
            SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFullscreenStartGameBanner(UiMediumRectEvents.OnFullBannerClose.Invoke);
    }

    void IEscButtonHandler.OnEscButtonPressed()
    {
        UiMediumRectEvents.OnEscapePressed.Invoke();
    }
	
	void IMrecHolder.SetMrecVisibility(bool visible)
	{
		if(visible)
		{
			// Unlike UiMatchResult, the result is ignored here, since this panel has no width
			// adjustment.
			MediumRect.TryToShowMiddleRectBanner();
		}
		else
		{
			if(SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance)
				SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.HideMiddleRectBanner();
		}
	}

    private void OnShowPanelEnd()
    {
		MrecResolver.SetActive(this, true);
    }
}
