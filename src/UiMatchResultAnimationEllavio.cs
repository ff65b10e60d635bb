/*
 * Slides the result panel up from PanelHiddenPosition, then fades in the grid, the three columns
 * one after another and finally the button. Hiding deactivates the content and cancels tweens on
 * this GameObject.
 */
using UnityEngine;

public class UiMatchResultAnimationEllavio : UiMatchResultAnimation
{
	public GameObject Content;
    public RectTransform Panel;
    public CanvasGroup Grid;
    public CanvasGroup PlayersColumn;
    public CanvasGroup HandsColumn;
    public CanvasGroup TotalColumn;
    public CanvasGroup Button;

    [Header("Animation")]
    public Vector2 PanelHiddenPosition = new Vector2(0, -1000);
    public float PanelAppearTime = 0.3f;
    public float GridAppearTime = 0.5f;
    public float ColumnDelayTime = 0.2f;
    public float ColumnDelayBetweenTime = 0.1f;
    public float ColumnAppearTime = 0.3f;
    public float ButtonDelayTime = 1;
    public float ButtonAppearTime = 0.5f;

    public bool Test;

    public override void Show()
    {
		Content.SetActive(true);
		
        // Position and alphas are reset first so each Show starts fully hidden, whatever a
        // previous Show left behind.
        Panel.anchoredPosition = PanelHiddenPosition;

        Grid.alpha = 0;
        PlayersColumn.alpha = 0;
        HandsColumn.alpha = 0;
        TotalColumn.alpha = 0;
        Button.alpha = 0;

        LeanTween.move(Panel, Vector2.zero, PanelAppearTime).setFrom(PanelHiddenPosition).setEaseOutBack().setOnComplete(() =>
        {
            // Delays count from the moment the panel lands: with the defaults the columns start at
            // 0.2, 0.3 and 0.4 seconds and the button at 1 second.
            LeanTween.alphaCanvas(Grid, 1, GridAppearTime);
            LeanTween.alphaCanvas(PlayersColumn, 1, ColumnAppearTime).setDelay(ColumnDelayTime);
            LeanTween.alphaCanvas(HandsColumn, 1, ColumnAppearTime).setDelay(ColumnDelayTime + ColumnDelayBetweenTime);
            LeanTween.alphaCanvas(TotalColumn, 1, ColumnAppearTime).setDelay(ColumnDelayTime + ColumnDelayBetweenTime * 2);
            LeanTween.alphaCanvas(Button, 1, ButtonAppearTime).setDelay(ButtonDelayTime);
        });
    }

    public override void Hide()
    {
		Content.SetActive(false);
		LeanTween.cancel(gameObject);
    }
}
