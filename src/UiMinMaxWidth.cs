/*
 * Every frame, including in edit mode, sets this RectTransform's size-delta width to the canvas
 * width clamped between MinWidth and MaxWidth. The height is left unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UiMinMaxWidth : MonoBehaviour
{
    public RectTransform CanvasTransform;
    public float MinWidth;
    public float MaxWidth;
    private RectTransform rectTransform;

    private void Start()
    {
        // Falls back to the nearest parent Canvas. If none is found, Update does nothing.
        if (CanvasTransform == null)
        {
            var canvas = GetComponentInParent<Canvas>();
            if (canvas != null)
            {
                CanvasTransform = canvas.GetComponent<RectTransform>();
            }
            
        }
    }

    private void Update()
    {
        if (CanvasTransform == null)
        {
            return;
        }
        
        if (rectTransform == null)
        {
            rectTransform = transform as RectTransform;
        }
        
        var size = rectTransform.sizeDelta;
        // For example, with MinWidth 400 and MaxWidth 1000, a 1200-wide canvas gives 1000 and a
        // 300-wide canvas gives 400.
        size.x = Mathf.Clamp(CanvasTransform.rect.width, MinWidth, MaxWidth);
        rectTransform.sizeDelta = size;
    }
}
