/*
 * Extension helpers for Unity Rect values; Rect is a struct, so each method changes its own copy
 * and returns it.
 */
using UnityEngine;

public static class RectHelper
{
    public static Rect Expand(this Rect baseRect, Vector2 pos)
    {
        // A zero-size rect at the point, so the result just grows to include that point.
        return Expand(baseRect, pos, Vector2.zero);
    }

    public static Rect Expand(this Rect baseRect, Vector2 pos, Vector2 size)
    {
        return Expand(baseRect, new Rect(pos - size / 2f, size));
    }

    public static Rect Expand(this Rect baseRect, Rect other)
    {
        // Each edge only moves outward, giving the union of both bounds: (0,0,2,2) expanded by
        // (1,1,3,1) becomes (0,0,4,2).
        if (baseRect.xMin > other.xMin)
        {
            baseRect.xMin = other.xMin;
        }
        if (baseRect.xMax < other.xMax)
        {
            baseRect.xMax = other.xMax;
        }
        if (baseRect.yMin > other.yMin)
        {
            baseRect.yMin = other.yMin;
        }
        if (baseRect.yMax < other.yMax)
        {
            baseRect.yMax = other.yMax;
        }
        return baseRect;
    }

    public static bool Contains(this Rect baseRect, Rect other)
    {
        // Edges count as inside, so a rect contains itself.
        return (
            (other.xMin >= baseRect.xMin) &&
            (other.xMax <= baseRect.xMax) &&
            (other.yMin >= baseRect.yMin) &&
            (other.yMax <= baseRect.yMax));
    }

    public static Rect ToMaxQuad(this Rect baseRect)
    {
        // A square on the larger side with the same centre: 4x2 becomes 4x4.
        float max = Mathf.Max(baseRect.width, baseRect.height);
        Rect result = new Rect(0, 0, max, max);
        result.center = baseRect.center;
        return result;
    }

    public static Rect Scale(this Rect baseRect, Vector2 factor)
    {
        // The centre is saved and restored so scaling happens about the centre rather than the
        // corner.
        Vector2 baseCenter = baseRect.center;
        baseRect.size = Vector2.Scale(baseRect.size, factor);
        baseRect.center = baseCenter;
        return baseRect;
    }
}
