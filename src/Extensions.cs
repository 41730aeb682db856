/*
 * Returns copies of vectors and colours with one component replaced, so one axis of a position or
 * a colour's alpha can be set in a single expression.
 */
using UnityEngine;

public static class Extensions
{
    public static Vector2 SetX(this Vector2 v, float x)
    {
        // Only a copy changes here; callers must use the returned value.
        v.x = x;
        return v;
    }

    public static Vector2 SetY(this Vector2 v, float y)
    {
        v.y = y;
        return v;
    }

    public static Vector3 SetX(this Vector3 v, float x)
    {
        v.x = x;
        return v;
    }

    public static Vector3 SetY(this Vector3 v, float y)
    {
        v.y = y;
        return v;
    }

    public static Vector3 SetZ(this Vector3 v, float z)
    {
        v.z = z;
        return v;
    }

    public static Color SetAlpha(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }
}
