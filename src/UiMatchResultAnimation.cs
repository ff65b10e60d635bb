/*
 * Base for the result panel animations that UiMatchResult shows and hides.
 */
using UnityEngine;

public abstract class UiMatchResultAnimation : MonoBehaviour
{
    public abstract void Show();
    public abstract void Hide();
}
