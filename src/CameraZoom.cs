/*
 * Frames a requested world rectangle with the main camera by animating the camera's position and
 * orthographic size. ShowRect can merge the request with the area already shown. SetViewArea
 * stores the result in ViewArea and asks CameraHelper.FitInViewport for a centre and a size that
 * fit it into the given viewport rectangle. LeanTween then drives both values over MoveTime, and
 * OnUpdateOrthographicSize applies each interpolated size. Awake caches Camera.main, so it must
 * run before any ShowRect call.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {

    #region private members 	
    Camera cam;
    #endregion
    #region public members 	
    /// <summary>
    /// Lower bound on the target orthographic size. With the default, a fitted size of 3 becomes 5,
    /// so a very small area never zooms in past it.
    /// </summary>
    public float MinOrthographicSize = 5f;

    public float MoveTime = 1f;

    /// <summary>
    /// Default for the two-argument ShowRect. When true, a new area is combined with ViewArea
    /// instead of replacing it.
    /// </summary>
    public bool OnlyZoomOut = true;

    /// <summary>
    /// Last area passed to SetViewArea. It starts as Rect.zero and is the area the zoom-out merge
    /// expands from.
    /// </summary>
    [HideInInspector]
    public Rect ViewArea = Rect.zero;
    #endregion

    void Awake() {
        cam = Camera.main;
    }

    #region public methods 

    public void ShowRect(Rect viewRect, Rect viewportRect) {
        ShowRect(viewRect, viewportRect, OnlyZoomOut);
    }

    public void ShowRect(Rect viewRect, Rect viewportRect, bool onlyZoomOut) {
        if (onlyZoomOut) {
            // RectHelper.Expand receives the current area and the request, so repeated calls build
            // on each other instead of jumping to each new rectangle.
            viewRect = RectHelper.Expand(ViewArea, viewRect);
        }
        SetViewArea(viewRect, viewportRect);
    }

    #endregion

    void SetViewArea(Rect newViewArea, Rect viewportRect) {
        // Stored before animating, so a following ShowRect merges with the target area rather than
        // with whatever the camera shows mid-tween.
        ViewArea = newViewArea;

        // Update camera position and orthographic size...
        Vector3 position = Vector3.zero;
        float orthographicSize = 0f;
        CameraHelper.FitInViewport(newViewArea, viewportRect, out position, out orthographicSize);
        // Keeps the camera's current depth; only x and y come from the fit.
        position.z = cam.transform.position.z;
        orthographicSize = Mathf.Max(orthographicSize, MinOrthographicSize);

        // Cancels every tween on the camera object, so a new request replaces an unfinished one
        // instead of competing with it.
        LeanTween.cancel(cam.gameObject);

        // The size tweens from the current size through the callback. The position uses an
        // ease-out-back curve, which overshoots slightly before settling, over the same MoveTime.
        LeanTween.value(cam.gameObject, OnUpdateOrthographicSize, cam.orthographicSize, orthographicSize, MoveTime);
        LeanTween.move(cam.gameObject, position, MoveTime).setEaseOutBack();
    }

    void OnUpdateOrthographicSize(float size) {
        cam.orthographicSize = size;
    }

    Vector2 ConvertToWorldPosition(Rect newViewArea, Rect viewportRect) {
        return new Vector3(newViewArea.center.x, newViewArea.center.y, cam.transform.position.z);
    }

    float ConvertToOrthographicSize(Rect newViewArea, Rect viewportRect) {
        Vector2 viewportResolution = new Vector2(viewportRect.width * Screen.width, viewportRect.height * Screen.height);
        if ((newViewArea.width / newViewArea.height) > (viewportResolution.x / viewportResolution.y)) {
            float scale = newViewArea.width / viewportRect.width;
            return ((float)Screen.height / Screen.width) * scale / 2;
        } else {
            float scale = newViewArea.height / viewportRect.height;
            return scale / 2;
        }
    }
}
