/*
 * Plays the setup panel's entrance: it activates Content, fades the curtain from 0 to
 * CurtainFadeInAlpha and scales the panel from ShowScaleStartVal to ShowScaleEndVal with
 * ShowScaleEase. Hiding deactivates Content at once, with no tween.
 */
using UnityEngine;

public class UiGameModeSetupAnim : MonoBehaviour
{
    public GameObject Content;
    public RectTransform Panel;

    public CanvasGroup Curtain;
    public float CurtainFadeInTime;
    public float CurtainFadeInAlpha;

    public float ShowScaleTime;
    public float ShowScaleStartVal;
    public float ShowScaleEndVal;
    public LeanTweenType ShowScaleEase;

    public void PlayShow()
    {
        Content.SetActive(true);

        // Alpha and scale are reset before tweening, so each Show replays the same entrance even
        // after an earlier one.
        Curtain.alpha = 0f;
        LeanTween.alphaCanvas(Curtain, CurtainFadeInAlpha, CurtainFadeInTime);

        Panel.localScale = Vector3.one * ShowScaleStartVal;
        LeanTween.scale(Panel, Vector3.one * ShowScaleEndVal, ShowScaleTime)
                 .setEase(ShowScaleEase);
    }

    public void PlayHide()
    {
        Content.SetActive(false);
    }
}
