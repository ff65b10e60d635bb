/*
 * Sizes and places an orthographic camera so a world rectangle fits inside a screen area given as
 * a normalized viewport rectangle (0 to 1 on each axis). CalcOrthographicSize fixes the size.
 * CalcCameraPosition then shifts the camera so the viewport's centre, not the screen's, lands on
 * the rectangle's centre.
 */
using UnityEngine;

public static class CameraHelper
{
    public static Vector2 GetViewSizeInUnits(this Camera cam)
    {
        return GetViewSizeInUnits(cam.orthographicSize);
    }

    public static Vector2 GetViewSizeInUnits(float orthoSize)
    {
        float ratio = (float)Screen.width / Screen.height;
        // Height in units is twice the orthographic size and width is that times the screen
        // aspect: 1920x1080 at size 5 gives about 17.8 by 10.
        return new Vector2(ratio * orthoSize * 2f, orthoSize * 2f);
    }

    public static Rect GetViewportWorldRectIfFitInViewport(Rect viewRect, Rect viewportRect)
    {
        float size = CalcOrthographicSize(viewRect, viewportRect);

        Vector2 viewSizeInUnits = GetViewSizeInUnits(size);
        Rect viewportRectReal = new Rect(0, 0, viewportRect.width * viewSizeInUnits.x, viewportRect.height * viewSizeInUnits.y);
        viewportRectReal.center = viewRect.center;

        return viewportRectReal;
    }

    public static void FitInViewport(Rect viewRect, Rect viewportRect, out Vector3 targetPos, out float targetOrthoSize)
    {
        targetOrthoSize = CalcOrthographicSize(viewRect, viewportRect);
        targetPos = CalcCameraPosition(viewRect, viewportRect, targetOrthoSize);
    }

    static Vector2 CalcCameraPosition(Rect viewRect, Rect viewportRect, float orthoSize)
    {
        Vector2 viewSizeInUnits = GetViewSizeInUnits(orthoSize);

        // With the viewport centre at x 0.25 on a 20-unit-wide screen the offset is -5, so the
        // camera sits 5 units right of the rectangle's centre.
        Vector2 viewPortOffset = new Vector2((viewportRect.center.x - 0.5f) * viewSizeInUnits.x, (viewportRect.center.y - 0.5f) * viewSizeInUnits.y);

        return new Vector3(viewRect.center.x - viewPortOffset.x, viewRect.center.y - viewPortOffset.y, 0);
    }

    public static float CalcOrthographicSize(Rect viewRect, Rect viewportRect)
    {
        Vector2 screenSize = new Vector2(viewportRect.width * Screen.width, viewportRect.height * Screen.height);
        // Example: a 10x4 view in the left half (0.5x1) of a 1920x1080 screen. The pixel aspect
        // 960/1080 is below 2.5, so width limits the fit. Ratio 20 gives size 5.625, a 20x11.25
        // screen whose left half is 10 wide.
        if (viewRect.width / viewRect.height > screenSize.x / screenSize.y)
        {
            float ratio = viewRect.width / viewportRect.width;
            return (float)Screen.height / Screen.width * ratio / 2f;
        }
        else
        {
            float ratio = viewRect.height / viewportRect.height;
            return ratio / 2f;
        }
    }
}
