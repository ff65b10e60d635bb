/*
 * Lets a boneyard tile's content be dragged. On drag start, if the boneyard is unlocked, the
 * content moves onto the canvas and follows the pointer after a short hold. On drag end it goes
 * back under the tile, and Update eases it to its rest position. Raycasts are turned off during
 * the drag, so the drop zone under the pointer gets the drop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UiBoneyardTileDrag : MonoBehaviour,
                                  IDragHandler,
                                  IBeginDragHandler,
                                  IEndDragHandler
{
    public RectTransform Content;
    [Tooltip("The Canvas Group on the tile")]
    public CanvasGroup ContentCanvasGroup;
    [Tooltip("Reference to parent canvas of the UI")]
    public RectTransform CanvasTransform;
    public UiBoneyard ParentBoneyard;

    [Tooltip("Damp for movement back of the tile wasn't successfully dropped")]
    public float ResetMoveDamp = 10.0f;
    [Tooltip("Before start moving the tile view has reach the time threshold")]
    public float DragThresholdTime = 0.075f;

    /// <summary>
    /// Drag time summed over OnDrag calls; the content follows the pointer only after this passes
    /// DragThresholdTime, and drag end resets it.
    /// </summary>
    private float timeThreshold;
    private bool isDragging;

    #region IBeginDragHandler, IEndDragHandler

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        // Parent it to the canvas for free dragging.
        if (!ParentBoneyard.Locked)
        {
            Content.SetParent(CanvasTransform);
            ContentCanvasGroup.blocksRaycasts = false;
            isDragging = true;
        }
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        // Return it to the tile.
        Content.SetParent(transform);
        ContentCanvasGroup.blocksRaycasts = true;
        isDragging = false;
        timeThreshold = 0;
    }

    #endregion

    #region IDragHandler

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        Vector2 pointerPos;
        // Only a drag that began unlocked has the content on the canvas, where the pointer is.
        if (isDragging && RectTransformUtility.ScreenPointToLocalPointInRectangle(
            CanvasTransform,
            eventData.position,
            Camera.main,
            out pointerPos))
        {
            timeThreshold += Time.deltaTime;
            if (timeThreshold > DragThresholdTime)
            {
                Content.localPosition = pointerPos;
            }
        }
    }

    #endregion

    private void Update()
    {
        if (!isDragging)
        {
            // Reset
            if (Content.localPosition.magnitude > 0.001f)
            {
                Content.localPosition =
                    Vector3.Lerp(Content.localPosition, Vector3.zero, ResetMoveDamp * Time.deltaTime);
            }
        }
    }
}
