using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Slides Panel in from HiddenOffset to where it rests in the scene, and out again. The panel is
/// active from the start of a slide-in to the end of a slide-out, which raises OnSlideOutFinish.
/// </summary>
public class UiPanelSliding : MonoBehaviour
{
    public RectTransform Panel;
    [Tooltip("Where the hidden panel waits, from its resting place")]
    public Vector2 HiddenOffset = new Vector2(1000f, 0f);
    public float SlideTime = 0.3f;
    public LeanTweenType Ease = LeanTweenType.easeOutQuad;
    public UnityEvent OnSlideOutFinish = new UnityEvent();

    private Vector2 shownPosition;

    private void Awake()
    {
        shownPosition = Panel.anchoredPosition;
    }

    public void SlideIn()
    {
        LeanTween.cancel(Panel.gameObject);
        Panel.gameObject.SetActive(true);
        Panel.anchoredPosition = shownPosition + HiddenOffset;
        LeanTween.move(Panel, shownPosition, SlideTime).setEase(Ease);
    }

    public void SlideOut()
    {
        LeanTween.cancel(Panel.gameObject);
        LeanTween.move(Panel, shownPosition + HiddenOffset, SlideTime).setEase(Ease).setOnComplete(() =>
        {
            Panel.gameObject.SetActive(false);
            OnSlideOutFinish.Invoke();
        });
    }
}
