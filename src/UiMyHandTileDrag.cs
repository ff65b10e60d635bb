/*
 * Lets a hand tile be dragged out of the scrolling hand onto the canvas, while drags that stay
 * inside the hand are forwarded to the parent ScrollRect. While the pointer is inside the scroll
 * view, events pass through to the ScrollRect. Once the pointer leaves, the tile content is
 * reparented to the canvas, follows the pointer, and the scroll drag is ended. When the tile is
 * released outside, its content eases back to its slot and is reparented. ResetContent also runs
 * whenever a new tile is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiMyHandTileDrag : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public RectTransform Content;
    [Tooltip("The Canvas Group on the tile")]
    public CanvasGroup ContentCanvasGroup;
    [Tooltip("Reference to parent canvas of the UI")]
    public RectTransform CanvasTransform;
    [Tooltip("Parent scroll rect will be updated with drag events also")]
    public ScrollRect ScrollRect;

    private bool isDraggedOutOfScroll;
    /// <summary>
    /// Set on release outside the scroll view; Update then lerps the content back until it is close
    /// enough and resets it.
    /// </summary>
    private bool doResetPosition;
    [Tooltip("Damp for movement back of the tile wasn't successfully dropped")]
    public float ResetPositionDamp = 5f;

    public void OnSetNewTile()
    {
        ResetContent();
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        isDraggedOutOfScroll = false;
        ScrollRect.OnBeginDrag(eventData);
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if (isDraggedOutOfScroll)
        {
            isDraggedOutOfScroll = false;
            // The scroll rect already received OnEndDrag when the tile left it, so it is not
            // called a second time.
            doResetPosition = true;
        }
        else
        {
            ScrollRect.OnEndDrag(eventData);            
        }
    }
    
    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        // determine if event inside scroll view
        if (isDraggedOutOfScroll)
        {
            UpdateDragPositionInCanvas(eventData);
        }
        else
        { 
            // The test uses the scroll view's own rect with Camera.main as the event camera.
            var containScreenPoint = RectTransformUtility.RectangleContainsScreenPoint(ScrollRect.transform as RectTransform, eventData.position, Camera.main);
            
            if (containScreenPoint)
            {
                ScrollRect.OnDrag(eventData);
            }
            else
            {
                // SetAsLastSibling draws the dragged tile above the canvas's other children.
                Content.SetParent(CanvasTransform);
                Content.SetAsLastSibling();
                isDraggedOutOfScroll = true;
                // Ending the scroll drag here stops the list from following this pointer for the
                // rest of the gesture.
                ScrollRect.OnEndDrag(eventData);
            }
        }
    }

    private void UpdateDragPositionInCanvas(PointerEventData eventData)
    {
        Vector2 mousePos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(CanvasTransform, eventData.position, Camera.main, out mousePos))
        {
            Content.localPosition = mousePos;
        }
    }

    private void Update()
    {
        if (doResetPosition)
        {
            Content.position = Vector3.Lerp(Content.position, transform.position, ResetPositionDamp * Time.deltaTime);
            // Because the lerp only approaches the target, the threshold is what ends the return.
            if (Vector3.Distance(Content.position, transform.position) < 0.001f)
            {
                doResetPosition = false;
                ResetContent();
            }
        }

        // While the tile is detached, its canvas group stops blocking raycasts, so the pointer
        // reaches whatever lies beneath the dragged tile.
        ContentCanvasGroup.blocksRaycasts = isDraggedOutOfScroll == false;
    }

    private void ResetContent()
    {
        Content.SetParent(transform);
        // A zero size delta and anchored position return the content to its slot's anchors.
        Content.sizeDelta = Vector2.zero;
        Content.anchoredPosition = Vector2.zero;
        isDraggedOutOfScroll = false;
        doResetPosition = false;
    }
}
