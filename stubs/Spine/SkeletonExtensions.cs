// Stand-in for spine-unity (global SkeletonExtensions, as the code calls it without a using): nothing is drawn, so a tint changes nothing.
using Spine;
using UnityEngine;

public static class SkeletonExtensions
{
    public static void SetColor(this Skeleton skeleton, Color color)
    {
    }
}
