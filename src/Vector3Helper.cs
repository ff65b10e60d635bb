/*
 * Direction helpers on Vector3.
 */
using UnityEngine;

public static class Vector3Helper
{
    public static Vector3 GetRight(this Vector3 forward)
    {
        // Turns 90 degrees about Z: (1,0,0) becomes (0,1,0).
        return Quaternion.Euler(0, 0, 90) * forward;
    }

    public static bool CompareDirection(this Vector3 dir1, Vector3 dir2)
    {
        // For unit vectors, true under about 26 degrees apart.
        return Vector3.Dot(dir1, dir2) > 0.9f;
    }
}
