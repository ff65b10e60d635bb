/*
 * Activates the content and fires the Animator's OnAppear trigger; hiding only deactivates the
 * content, with no exit animation.
 */
using UnityEngine;

public class UiMatchResultAnimationAltetia : UiMatchResultAnimation
{
    public Animator Anim;
	public GameObject Content;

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
