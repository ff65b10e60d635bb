// Stand-ins for Unity's visual components, RectTransformUtility and GUILayout; nothing is drawn.
// CanvasGroup, Canvas, Animator, SpriteRenderer and TextMesh hold their values; RectTransformUtility
// is plain maths; GUILayout shows nothing and no button is ever pressed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }

    /// <summary>The root of a UI tree; its RectTransform's rect is the screen area the UI covers.</summary>
    public class Canvas : Behaviour { }

    /// <summary>Plays nothing: SetTrigger records the trigger (no state machine consumes it).</summary>
    public class Animator : Behaviour
    {
        readonly HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name) { triggers.Add(name); }

        /// <summary>Stand-in's own: whether the trigger was ever set.</summary>
        public bool IsTriggerSet(string name) { return triggers.Contains(name); }
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;

        public string text { get { return m_Text; } set { m_Text = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    [System.Flags]
    public enum DrivenTransformProperties
    {
        AnchoredPosition = 6,
        AnchorMinX = 256, AnchorMinY = 512, AnchorMaxX = 1024, AnchorMaxY = 2048,
        SizeDelta = 12288
    }

    /// <summary>Marks properties as driven by a layout; only the editor reads it, so it records nothing.</summary>
    public struct DrivenRectTransformTracker
    {
        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties) { }
    }

    /// <summary>Screen and UI space conversions; a null camera means a screen-space overlay canvas,
    /// whose world units are screen pixels.</summary>
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? worldPoint : cam.WorldToScreenPoint(worldPoint);
        }

        /// <summary>Casts the screen point along the camera's view onto the rect's plane; false if it misses the plane.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            var origin = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            var direction = cam == null ? Vector3.forward : cam.transform.forward;
            var normal = rect.forward;
            float facing = Vector3.Dot(direction, normal);
            if (Mathf.Abs(facing) < 1e-6f) return false;
            var hit = origin + direction * (Vector3.Dot(rect.position - origin, normal) / facing);
            localPoint = rect.InverseTransformPoint(hit);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }
    }

    /// <summary>Immediate-mode GUI with no screen: nothing is drawn and no button is ever pressed.</summary>
    public static class GUILayout
    {
        public static void Label(string text) { }
        public static bool Button(string text) { return false; }
        public static string TextArea(string text) { return text; }
    }
}
