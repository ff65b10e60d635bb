// Stand-in for UnityEngine.UI.ScrollRect: drags move the content, clamped to the viewport's edges.
// No inertia or elasticity; the horizontal normalized position is plain maths on the rects.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        Vector2 pointerStart;
        Vector3 contentStart;
        bool dragging;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        RectTransform ViewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        /// <summary>0 with the content's left edge at the viewport's, 1 with the right edges together.</summary>
        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(0, value); } }

        // The content is a child of the view rect: its edge in the view's space is its local
        // position plus its own rect's minimum.
        float ContentMin(int axis) { return m_Content.localPosition[axis] + Min(m_Content.rect, axis); }
        float Hidden(int axis) { return Size(m_Content.rect, axis) - Size(ViewRect.rect, axis); }
        static float Min(Rect r, int axis) { return axis == 0 ? r.xMin : r.yMin; }
        static float Size(Rect r, int axis) { return axis == 0 ? r.width : r.height; }

        float GetNormalized(int axis)
        {
            if (m_Content == null) return 0f;
            float hidden = Hidden(axis), offset = Min(ViewRect.rect, axis) - ContentMin(axis);
            if (hidden <= 0f) return offset > 0.001f ? 1f : 0f;
            return offset / hidden;
        }

        void SetNormalized(int axis, float value)
        {
            if (m_Content == null) return;
            var position = m_Content.localPosition;
            position[axis] += Min(ViewRect.rect, axis) - value * Hidden(axis) - ContentMin(axis);
            m_Content.localPosition = position;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || m_Content == null) return;
            dragging = ScreenToView(eventData, out pointerStart);
            contentStart = m_Content.localPosition;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 pointer;
            if (!dragging || !IsActive() || !ScreenToView(eventData, out pointer)) return;
            var delta = pointer - pointerStart;
            var position = contentStart;
            if (m_Horizontal) position.x += delta.x;
            if (m_Vertical) position.y += delta.y;
            m_Content.localPosition = position;
            for (int axis = 0; axis < 2; axis++)
                if (axis == 0 ? m_Horizontal : m_Vertical) SetNormalized(axis, Hidden(axis) > 0f ? Mathf.Clamp01(GetNormalized(axis)) : 0f);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { dragging = false; }

        bool ScreenToView(PointerEventData eventData, out Vector2 local)
        {
            return RectTransformUtility.ScreenPointToLocalPointInRectangle(ViewRect, eventData.position, eventData.pressEventCamera, out local);
        }
    }
}
