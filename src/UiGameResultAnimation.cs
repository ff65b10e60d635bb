/*
 * Defines the result-screen animation contract, Show and Hide, with two variants. One activates
 * its content and fires the Animator trigger "OnAppear". The other runs a timed coroutine: it
 * hides every part of the screen, slides the panel in and fades in the curtain, then fades the
 * buttons, headline and score table in staggered groups. Hide in both variants only deactivates
 * Content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class UiGameResultAnimation : MonoBehaviour
{
    public abstract void Show();

    public abstract void Hide();
}

public class UiGameResultAnimationAltetia : UiGameResultAnimation
{
    public GameObject Content;
    public Animator Anim;

    public override void Show()
    {
        Content.SetActive(true);
        Anim.SetTrigger("OnAppear");
    }

    public override void Hide()
    {
        Content.SetActive(false);
    }
}

public class UiGameResultAnimationEllavio : UiGameResultAnimation
{
    [Header("Components")]
    public GameObject Content;
    public RectTransform Panel;
    public CanvasGroup Curtains;
    public RectTransform Separator;
    public CanvasGroup RemoveAdsButton;
    public CanvasGroup HomeButton;
    public CanvasGroup SettingsButton;
    public CanvasGroup PlayAgainButton;
    public RectTransform YouLoseText;
    public RectTransform YouWinText;
    public RectTransform FinalScoreText;
    public RectTransform HimText;
    public RectTransform MeText;
    public RectTransform HimScoreText;
    public RectTransform MyScoreText;
    public RectTransform XText;

    [Header("Misc")]
    public Vector2 PanelHiddenPosition;
    public bool Test;

    [Header("Timings")]
    public float PanelAppearTime = 0.3f;
    public float ComponentAppearTime = 0.3f;
    public float ComponentNextDelay = 0.2f;
    public float TableNextDelay = 0.1f;

    public override void Show()
    {
        Content.SetActive(true);
        StartCoroutine(AnimAppearance());
    }

    public override void Hide()
    {
        Content.SetActive(false);
    }

    private IEnumerator AnimAppearance()
    {
        Content.SetActive(true);

        // Only Y is tweened below, so the panel keeps PanelHiddenPosition's X while it slides to Y
        // = 0.
        Panel.anchoredPosition = PanelHiddenPosition;

        SetAlpha(Separator, 0f);
        SetAlpha(FinalScoreText, 0f);
        SetAlpha(HimText, 0f);
        SetAlpha(MeText, 0f);
        SetAlpha(HimScoreText, 0f);
        SetAlpha(MyScoreText, 0f);
        SetAlpha(XText, 0f);
        // Both the lose and the win headline are faded in. This class does not choose between
        // them.
        SetAlpha(YouLoseText, 0f);
        SetAlpha(YouWinText, 0f);

        Curtains.alpha = 0f;
        HomeButton.alpha = 0f;
        SettingsButton.alpha = 0f;
        RemoveAdsButton.alpha = 0f;
        PlayAgainButton.alpha = 0f;

        LeanTween.moveY(Panel, 0f, PanelAppearTime).setEaseOutBack();
        LeanTween.alphaCanvas(Curtains, 1f, PanelAppearTime);
        yield return new WaitForSeconds(PanelAppearTime);

        // Timeline with the default timings: the panel moves from 0 to 0.3 s, this group starts at
        // 0.3 s, the next at 0.5 s, the final score at 0.7 s, and then one table item every 0.1 s.
        // The last item starts at 1.2 s and is opaque at 1.5 s.
        LeanTween.alpha(Separator, 1f, ComponentAppearTime);

        LeanTween.alphaCanvas(RemoveAdsButton, 1f, ComponentAppearTime);
        LeanTween.alphaCanvas(PlayAgainButton, 1f, ComponentAppearTime);
        yield return new WaitForSeconds(ComponentNextDelay);

        LeanTween.alphaCanvas(HomeButton, 1f, ComponentAppearTime);
        LeanTween.alphaCanvas(SettingsButton, 1f, ComponentAppearTime);
        LeanTween.alphaText(YouLoseText, 1f, ComponentAppearTime);
        LeanTween.alphaText(YouWinText, 1f, ComponentAppearTime);
        yield return new WaitForSeconds(ComponentNextDelay);

        LeanTween.alphaText(FinalScoreText, 1f, ComponentAppearTime);
        yield return new WaitForSeconds(TableNextDelay);

        LeanTween.alphaText(HimText, 1f, ComponentAppearTime);
        yield return new WaitForSeconds(TableNextDelay);

        LeanTween.alphaText(MeText, 1f, ComponentAppearTime);
        yield return new WaitForSeconds(TableNextDelay);

        LeanTween.alphaText(XText, 1f, ComponentAppearTime);
        yield return new WaitForSeconds(TableNextDelay);

        LeanTween.alphaText(MyScoreText, 1f, ComponentAppearTime);
        yield return new WaitForSeconds(TableNextDelay);

        LeanTween.alphaText(HimScoreText, 1f, ComponentAppearTime);
        yield return new WaitForSeconds(TableNextDelay);
    }

    /// <summary>
    /// Does nothing when the object has no UI Graphic, leaving its alpha as it was.
    /// </summary>
    private void SetAlpha(RectTransform t, float alpha)
    {
        var g = t.GetComponent<UnityEngine.UI.Graphic>();
        if (g)
        {
            g.color = ColorHelper.SetAlpha(g.color, alpha);
        }
    }
}
