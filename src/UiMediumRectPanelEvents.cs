/*
 * Holds the panel's two buttons and their UnityEvents, plus the delayed activation that keeps both
 * buttons off for ButtonActivationDelay seconds after opening.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class UiMediumRectPanelEvents
{
	public Button ButtonUp;
	public Button ButtonDown;

    [Header("Buttons")]
    public float ButtonActivationDelay = 1;

    [Header("Events")]
	public UnityEvent OnUpperButtonPressed   = new UnityEvent();
	public UnityEvent OnBottomButtonPressed  = new UnityEvent();
    public UnityEvent OnFullBannerClose      = new UnityEvent();
    public UnityEvent OnEscapePressed        = new UnityEvent();

    /// <summary>
    /// Call this once; each call adds another pair of listeners, so the events would fire twice.
    /// </summary>
    public void InitializeButtons()
    {
        ButtonUp.onClick.AddListener(OnUpperButtonPressed.Invoke);
        ButtonDown.onClick.AddListener(OnBottomButtonPressed.Invoke);
    }
	

    public void DisableButtons()
    {
        ButtonDown.interactable = false;
        ButtonUp.interactable = false;
    }

    public void ActivateButtonsWithDelay()
    {
        // Both buttons turn back on together once the delay has elapsed.
        LeanTween.delayedCall(ButtonActivationDelay, () =>
        {
            ButtonDown.interactable = true;
            ButtonUp.interactable = true;
        });
    }
}
