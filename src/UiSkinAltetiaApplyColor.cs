/*
 * Paints an Image and/or Text with one shade of the current Altetia palette. The shade is picked
 * by Type and reapplied on every frame, so a palette switch shows on the next frame without any
 * event subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSkinAltetiaApplyColor : MonoBehaviour
{
    public Image Img;
    public Text Txt;
    public ColorType Type;
    
    private void Start()
    {
        UpdateColor();
    }

    private void Update()
    {
        UpdateColor();
    }

    private void UpdateColor()
    {
        // Instance is null when the active switcher isn't a Altetia skin, and then nothing is
        // changed.
        if (!UiSkinAltetia.Instance)
        {
            return;
        }

        var data = UiSkinAltetia.Instance.ColorData;

        // Only the shade chosen by Type is applied; other values leave the colours as they are.
        switch (Type)
        {
            case ColorType.Base: SetColor(data.ColorBase); break;
            case ColorType.Medium: SetColor(data.ColorMedium); break;
            case ColorType.Dark: SetColor(data.ColorDark); break;
        }
    }

    /// <summary>
    /// Either target may be left unassigned, and when both are set they get the same colour.
    /// </summary>
    private void SetColor(Color color)
    {
        if (Img != null)
        {
            Img.color = color;
        }

        if (Txt != null)
        {
            Txt.color = color;
        }
    }

    /// <summary>
    /// Unity saves the selected value as its number, so reordering these entries changes what
    /// existing objects use.
    /// </summary>
    public enum ColorType
    {
        Base,
        Medium,
        Dark
    }
}
