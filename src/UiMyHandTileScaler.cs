/*
 * Shrinks hand tile buttons as they approach either edge of the viewport. The first active child's
 * size, taken once, becomes the base size. Every frame, each active child gets that base size
 * times a factor based on its x position, and the content layout is marked for rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiMyHandTileScaler : MonoBehaviour
{
    public RectTransform Viewport;
    public RectTransform Content;
    private Vector2? defaultSize;
    public float ScalingZoneOnEndings = 30f;
    public float ScaleFactorMin = 0.5f;
    public float ScaleFactorMax = 1f;

    private void Update()
    {
        var rects = GetAllButtonsInContent();
        if (rects.Count > 0 && !defaultSize.HasValue)
        {
            // Captured only once, because later sizes of the first child are already scaled and
            // must not become the base.
            defaultSize = rects[0].sizeDelta;
        }

        if (defaultSize.HasValue)
        {
            foreach (var rect in rects)
            {
                rect.sizeDelta = defaultSize.Value * GetScaleFactor(rect);
            }
            LayoutRebuilder.MarkLayoutForRebuild(Content);
        }
    }

    private List<RectTransform> GetAllButtonsInContent()
    {
        var rects = new List<RectTransform>();
        foreach (RectTransform child in Content)
        {
            if (child.gameObject.activeSelf)
            {
                rects.Add(child);
            }
        }

        return rects;
    }

    private float GetScaleFactor(RectTransform rect)
    {
        var scaleFactorByDistance = 1f;
        var xPosition = GetPositionInViewport(rect);
        // In the right zone, the factor falls from Max at width minus zone to Min at the edge. For
        // example, with width 600, zone 30, Max 1 and Min 0.5, x 585 gives 0.75.
        if (xPosition > Viewport.rect.width - ScalingZoneOnEndings)
        {
            scaleFactorByDistance = Mathf.Lerp(ScaleFactorMax, ScaleFactorMin,
                Mathf.InverseLerp(Viewport.rect.width - ScalingZoneOnEndings, Viewport.rect.width, xPosition)
            );
        }
        
        // The left zone is checked second, so it wins when the viewport is narrower than two
        // zones. For example, x 15 gives 0.75, and a negative x clamps to Min through InverseLerp.
        if (xPosition < ScalingZoneOnEndings)
        {
            scaleFactorByDistance = Mathf.Lerp(ScaleFactorMin, ScaleFactorMax,  
                Mathf.InverseLerp(0f, ScalingZoneOnEndings, xPosition)
            );
        }

        return scaleFactorByDistance;
    }

    private float GetPositionInViewport(RectTransform rect)
    {
        // The x coordinate is in the viewport's local space relative to its pivot, while the zone
        // checks treat 0 to rect width as the visible span.
        return this.Viewport.InverseTransformPoint(rect.position).x;
    }
}
