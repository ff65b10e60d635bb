// Stand-in for UnityEngine.UI's layout system: LayoutElement, LayoutGroup, GridLayoutGroup, LayoutRebuilder.
// A rebuild computes sizes bottom-up and places children top-down, width first, then height.
// Children are placed by local position inside the parent's rect (the stand-in's anchoredPosition
// is the local position).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] float m_PreferredWidth = -1f;
        [SerializeField] float m_PreferredHeight = -1f;

        /// <summary>-1 when not set.</summary>
        public float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        protected DrivenRectTransformTracker m_Tracker;
        readonly List<RectTransform> m_RectChildren = new List<RectTransform>();
        Vector2 totalMin, totalPreferred, totalFlexible;

        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
        protected RectTransform rectTransform { get { return (RectTransform)transform; } }

        /// <summary>The active child RectTransforms, gathered by CalculateLayoutInputHorizontal.</summary>
        protected List<RectTransform> rectChildren { get { return m_RectChildren; } }

        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            foreach (Transform child in transform)
                if (child.gameObject.activeInHierarchy && child is RectTransform rect) m_RectChildren.Add(rect);
        }

        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        /// <summary>Sets the group's own minimum, preferred and flexible size on an axis (0 = x, 1 = y).</summary>
        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            this.totalMin[axis] = totalMin;
            this.totalPreferred[axis] = totalPreferred;
            this.totalFlexible[axis] = totalFlexible;
        }

        /// <summary>Places a child pos units from the left (axis 0) or top (axis 1) edge of this rect,
        /// with the given size, anchoring it to that edge.</summary>
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null) return;
            var r = rectTransform.rect;
            var position = rect.localPosition;
            var sizeDelta = rect.sizeDelta;
            sizeDelta[axis] = size;
            rect.sizeDelta = sizeDelta;
            if (axis == 0)
            {
                rect.anchorMin = new Vector2(0f, rect.anchorMin.y);
                rect.anchorMax = new Vector2(0f, rect.anchorMax.y);
                position.x = r.xMin + pos + size * rect.pivot.x;
            }
            else
            {
                rect.anchorMin = new Vector2(rect.anchorMin.x, 1f);
                rect.anchorMax = new Vector2(rect.anchorMax.x, 1f);
                position.y = r.yMax - pos - size * (1f - rect.pivot.y);
            }
            rect.localPosition = position;
        }
    }

    /// <summary>Cells of cellSize in rows from the upper left, as many columns as fit the width.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }

        int Columns
        {
            get
            {
                float width = rectTransform.rect.width - padding.horizontal + m_Spacing.x + 0.001f;
                return Mathf.Max(1, Mathf.FloorToInt(width / (m_CellSize.x + m_Spacing.x)));
            }
        }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            int columns = Mathf.CeilToInt(Mathf.Sqrt(rectChildren.Count));
            SetLayoutInputForAxis(padding.horizontal + m_CellSize.x,
                padding.horizontal + (m_CellSize.x + m_Spacing.x) * columns - m_Spacing.x, -1f, 0);
        }

        public override void CalculateLayoutInputVertical()
        {
            int rows = Mathf.CeilToInt(rectChildren.Count / (float)Columns);
            float height = padding.vertical + (m_CellSize.y + m_Spacing.y) * rows - m_Spacing.y;
            SetLayoutInputForAxis(height, height, -1f, 1);
        }

        public override void SetLayoutHorizontal() { SetCells(0); }
        public override void SetLayoutVertical() { SetCells(1); }

        void SetCells(int axis)
        {
            int columns = Columns;
            for (int i = 0; i < rectChildren.Count; i++)
            {
                int cell = axis == 0 ? i % columns : i / columns;
                float start = axis == 0 ? padding.left : padding.top;
                SetChildAlongAxis(rectChildren[i], axis, start + cell * (m_CellSize[axis] + m_Spacing[axis]), m_CellSize[axis]);
            }
        }
    }

    public static class LayoutRebuilder
    {
        static readonly HashSet<RectTransform> pending = new HashSet<RectTransform>();
        static bool hooked;

        /// <summary>Rebuilds the layout groups in and under the rect at once.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            var groups = layoutRoot.GetComponentsInChildren<LayoutGroup>().Where(g => g.enabled).ToList();
            var bottomUp = Enumerable.Reverse(groups).ToList();
            foreach (var g in bottomUp) g.CalculateLayoutInputHorizontal();
            foreach (var g in groups) g.SetLayoutHorizontal();
            foreach (var g in bottomUp) g.CalculateLayoutInputVertical();
            foreach (var g in groups) g.SetLayoutVertical();
        }

        /// <summary>Rebuilds the rect's layout root (its top-most ancestor in an unbroken chain of
        /// layout groups) at the end of the frame's updates.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null) return;
            var root = rect;
            while (root.parent is RectTransform parent && parent.GetComponent<LayoutGroup>() is LayoutGroup g && g.enabled) root = parent;
            pending.Add(root);
            if (hooked) return;
            hooked = true;
            Engine.FrameUpdate += () =>
            {
                var roots = pending.ToList();
                pending.Clear();
                foreach (var r in roots) ForceRebuildLayoutImmediate(r);
            };
        }
    }
}
