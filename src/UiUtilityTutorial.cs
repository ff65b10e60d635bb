/*
 * Tutorial panel that slides in and out around the base show and hide logic.
 */
using UnityEngine;

public class UiUtilityTutorial : UiUtilityPanel
{
    public UiPanelSliding Sliding;
    
    public override void Show()
    {
        // IsVisible is checked before base.Show, so calling Show on a panel already visible does
        // not replay the slide-in.
        if (!IsVisible)
        {
            Sliding.SlideIn();
        }
        
        base.Show();
    }
    
    public override void Hide()
    {
        // Slides out only when visible, so repeated Hide calls do not replay the animation.
        if (IsVisible)
        {
            Sliding.SlideOut();
        }
        
        base.Hide();
    }

    public override UtilityPanelType GetPanelType()
    {
        return UtilityPanelType.Tutorial;
    }
}
