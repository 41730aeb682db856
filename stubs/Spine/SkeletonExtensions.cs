// Stand-in for spine-unity (global SkeletonExtensions, as the code calls it without a using): tints a skeleton.
using Spine;
using UnityEngine;

public static class SkeletonExtensions
{
    public static void SetColor(this Skeleton skeleton, Color color)
    {
        skeleton.color = color;
    }
}
