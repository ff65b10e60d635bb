/*
 * Base for debug tabs: Show and Hide toggle the Content object, and subclasses can extend both.
 */
using UnityEngine;

public abstract class UiDebugPanelContent : MonoBehaviour
{
    public GameObject Content;

    public virtual void Show()
    {
        Content.SetActive(true);
    }

    public virtual void Hide()
    {
        Content.SetActive(false);
    }
}
