using UnityEngine;
using UnityEngine.UI;

public class UiSkinAltetiaApplyColorButton : MonoBehaviour
{
    public Image Img;
    
    private void Start()
    {
        UpdateSprite();
    }

    private void Update()
    {
        UpdateSprite();
    }

    /// <summary>
    /// Reapplied every frame. It is skipped when the active switcher isn't a Altetia skin.
    /// </summary>
    private void UpdateSprite()
    {
        if (!UiSkinAltetia.Instance)
        {
            return;
        }

        Img.sprite = UiSkinAltetia.Instance.ColorData.CommonButtonSprite;
    }
}
