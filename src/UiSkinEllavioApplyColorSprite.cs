/*
 * Swaps an Image's sprite for the background or switcher sprite of the current Ellavio set. The
 * sprite is chosen by Type and reapplied each frame, so a switch shows on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSkinEllavioApplyColorSprite : MonoBehaviour
{
    public Image Img;
    public SpriteType Type;
    
    private void Start()
    {
        UpdateSprite();
    }

    private void Update()
    {
        UpdateSprite();
    }

    /// <summary>
    /// Reapplied every frame. It is skipped when the active switcher isn't a Ellavio skin.
    /// </summary>
    private void UpdateSprite()
    {
        if (!UiSkinEllavio.Instance)
        {
            return;
        }

        // Img has no null check here and must be assigned.
        switch (Type)
        {
            case SpriteType.Background:
                Img.sprite = UiSkinEllavio.Instance.ColorData.Background;
                break;

            case SpriteType.Switcher:
                Img.sprite = UiSkinEllavio.Instance.ColorData.ColorSwitcher;
                break;
        }
    }

    /// <summary>
    /// Stored by number, so reordering these entries changes what existing objects show.
    /// </summary>
    public enum SpriteType
    {
        Background,
        Switcher
    }
}
