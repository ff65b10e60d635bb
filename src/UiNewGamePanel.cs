/*
 * Asks whether to start a new game in a modal panel that slides up, fades in, pauses the game and
 * takes the escape key. After the fade-in it sizes its own placeholder to the MREC size and shows
 * the middle banner there one frame later. Yes shows a fullscreen start-game banner and, when that
 * closes, starts the game and hides the panel; No and escape hide it at once. Hiding reverses the
 * slide and fade, hides the middle banner, brings back the footer banner and resumes the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Script that handles the Appearance/disappearence of the MediumRectPanel for "Want to play new game?"
/// </summary>
public class UiNewGamePanel : MonoBehaviour, IEscButtonHandler {

    public GameObject Content;
    public CanvasGroup ContentCanvasGroup;
    public RectTransform Panel;
    public Button ButtonYes;
    public Button ButtonNo;

    public float AppearTime;
    public float ButtonActivationDelay;

    [Header("MREC Banner")]
    public RectTransform BannerPlaceholder;
    public LayoutElement BannerPlaceholderLE;
    public RectTransform RecalculateLayout;
	
	void Awake()
	{
        ButtonYes.onClick.AddListener(OnYes);
        ButtonNo.onClick.AddListener(OnNo);
	}

    void OnDestroy()
    {
        // The Unity null check skips hiding when the banner singleton is already destroyed.
        if(SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance)
            SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.HideMiddleRectBanner();
    }

    public void Show()
    {
        Content.SetActive(true);
        // The placeholder stays off until the fade-in completes and UpdateMiddleRectBanner
        // decides.
        BannerPlaceholder.gameObject.SetActive(false);

        Panel.anchoredPosition = new Vector2(0, -Panel.rect.height);
        LeanTween.move(Panel, Vector3.zero, AppearTime);

        ContentCanvasGroup.alpha = 0;
        LeanTween.alphaCanvas(ContentCanvasGroup, 1, AppearTime).setOnComplete(OnShowPanelEnd);

        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.HideFooterBanner();
        SingletonMonoBehaviour<EscButton>.Instance.PushHandler(this);
        SingletonMonoBehaviour<GamePause>.Instance.Pause();

        DisableButtons();
        // The buttons stay off for ButtonActivationDelay seconds after opening.
        ActivateButtonsWithDelay();
    }

    private void Hide()
    {
        Panel.anchoredPosition = Vector3.zero;
        LeanTween.move(Panel, new Vector2(0, -Panel.rect.height), AppearTime);

        ContentCanvasGroup.alpha = 1;
        LeanTween.alphaCanvas(ContentCanvasGroup, 0, AppearTime).setOnComplete(()=> Content.SetActive(false));

        SingletonMonoBehaviour<EscButton>.Instance.PopHandler();
        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.HideMiddleRectBanner();
        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFooterBanner();
        SingletonMonoBehaviour<GamePause>.Instance.Resume();
        
        DisableButtons();
    }

    private void OnYes()
    {
        // The panel stays open behind the fullscreen banner; hiding waits for the banner's close
        // callback.
        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFullscreenStartGameBanner(OnFullscreenBannerClose);
    }

    private void OnFullscreenBannerClose()
    {
        // The order is footer banner request, game start, then Hide, which also releases escape
        // and resumes the game.
        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowFooterBannerWithDelay();
        SingletonMonoBehaviour<GameController>.Instance.StartGame();
        Hide();
    }

    private void OnNo()
    {
        Hide();
    }

    void IEscButtonHandler.OnEscButtonPressed()
    {
        Hide();
    }

    private void OnShowPanelEnd()
    {
        UpdateMiddleRectBanner();
    }

    private void DisableButtons()
    {
        ButtonNo.interactable = false;
        ButtonYes.interactable = false;
    }

    private void ActivateButtonsWithDelay()
    {
        LeanTween.delayedCall(ButtonActivationDelay, () =>
        {
            ButtonNo.interactable = true;
            ButtonYes.interactable = true;
        });
    }
	
	private void UpdateMiddleRectBanner()
	{
		if (SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.IsMiddleBannerAvailable())
        {
            BannerPlaceholder.gameObject.SetActive(true);

            Canvas canvas = GetComponentInParent<Canvas>();
            Vector2 bannerSize = QuaneRioDominoBanners.GetMRECSizeUI(canvas);
            BannerPlaceholderLE.preferredWidth = bannerSize.x;
            BannerPlaceholderLE.preferredHeight = bannerSize.y;

            // The rebuild moves the placeholder to its final spot before the banner is placed on
            // it.
            LayoutRebuilder.ForceRebuildLayoutImmediate(RecalculateLayout);

            StartCoroutine(SHowMiddleRectBannerRoutine());
        }
        else
        {
            // Without a banner the placeholder is removed and the layout rebuilt, so no gap
            // remains.
            BannerPlaceholder.gameObject.SetActive(false);
            LayoutRebuilder.ForceRebuildLayoutImmediate(RecalculateLayout);
        }
	}

    private IEnumerator SHowMiddleRectBannerRoutine()
    {
        // Waits one frame before placing the banner at the placeholder's transform.
        yield return null;
        SingletonMonoBehaviour<QuaneRioDominoBanners>.Instance.ShowMiddleRectBanner(BannerPlaceholder.transform);
    }
}
