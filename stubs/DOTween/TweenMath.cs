// Stand-in for DOTween (DG.Tweening): the easing curves (Penner's formulas) and the interpolation
// of the value types the shortcuts tween.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenMath
    {
        /// <summary>The eased progress for t in [0, 1]; exactly 0 and 1 at the ends.</summary>
        internal static float Ease(Ease ease, float t)
        {
            if (t <= 0 || t >= 1)
            {
                return t <= 0 ? 0 : 1;
            }
            float u = 1 - t;
            switch (ease)
            {
                case DG.Tweening.Ease.Linear: return t;
                case DG.Tweening.Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case DG.Tweening.Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * u * u;
                case DG.Tweening.Ease.InCubic: return t * t * t;
                case DG.Tweening.Ease.OutCubic: return 1 - u * u * u;
                case DG.Tweening.Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - 4 * u * u * u;
                case DG.Tweening.Ease.InOutQuint: return t < 0.5f ? 16 * t * t * t * t * t : 1 - 16 * u * u * u * u * u;
                case DG.Tweening.Ease.OutBack: return 1 - 2.70158f * u * u * u + 1.70158f * u * u;
                case DG.Tweening.Ease.InBounce: return 1 - OutBounce(u);
                case DG.Tweening.Ease.OutBounce: return OutBounce(t);
                // Every ease not listed above, such as InQuad, OutSine or OutElastic, falls back
                // to OutQuad here, while DOTween computes a curve for each ease.
                default: return 1 - u * u; // OutQuad
            }
        }

        private static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d)
            {
                return n * t * t;
            }
            if (t < 2 / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t));
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        /// <summary>A point on a Catmull-Rom curve through the points, at a share of their chord length.</summary>
        internal static Vector3 Path(Vector3[] points, float t)
        {
            var lengths = new float[points.Length - 1];
            float total = 0;
            for (int i = 0; i < lengths.Length; i++)
            {
                Vector3 d = points[i + 1] - points[i];
                lengths[i] = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
                total += lengths[i];
            }
            // A share of t is split over the segments by straight chord length, so speed along the
            // curve is only roughly even; DOTween's path tweens instead measure the curve itself
            // through subdivisions.
            float along = t * total;
            int s = 0;
            while (s < lengths.Length - 1 && along > lengths[s])
            {
                along -= lengths[s];
                s++;
            }
            float u = lengths[s] > 0 ? along / lengths[s] : 1;
            Vector3 p0 = points[Math.Max(s - 1, 0)], p1 = points[s], p2 = points[s + 1], p3 = points[Math.Min(s + 2, points.Length - 1)];
            return (p1 * 2 + (p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (u * u) + (p1 * 3 - p0 - p2 * 3 + p3) * (u * u * u)) * 0.5f;
        }

        /// <summary>A decaying oscillation with n half-waves that ends at 0.</summary>
        internal static float Wave(float t, int n, bool fadeOut)
        {
            return (float)Math.Sin(t * n * Math.PI) * (fadeOut ? 1 - t : 1);
        }
    }
}
