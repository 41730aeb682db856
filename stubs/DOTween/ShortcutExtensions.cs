// Stand-in for DOTween (DG.Tweening): the shortcut tweens on transforms, UI elements and tweens.
// The target of each tween is the object the shortcut is called on (what DOKill matches).
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Unlike DOTween, whose DOKill returns the number of tweens it killed, this stub returns
        /// nothing.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target, complete);
        }

        public static Tweener DOTimeScale(this Tween target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.timeScale, x => target.timeScale = x, endValue, duration);
        }

        /// <summary>
        /// The snapping argument is ignored here and in every shortcut below that takes it; in
        /// DOTween, true makes the tween snap its values to integers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Position(target, endValue, duration, TweenMath.Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return LocalPosition(target, endValue, duration, TweenMath.Lerp);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.ToFloat(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.ToFloat(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
        }

        /// <summary>Fast turns the shortest way; FastBeyond360 goes straight to the angles; LocalAxisAdd adds them.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new TweenerCore<Vector3>(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, TweenMath.Lerp,
                (from, end) => mode == RotateMode.FastBeyond360 ? end
                    : mode == RotateMode.LocalAxisAdd ? from + end
                    : from + new Vector3(Shortest(end.x - from.x), Shortest(end.y - from.y), Shortest(end.z - from.z)));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, TweenMath.Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.localScale.x, x => target.localScale = new Vector3(x, target.localScale.y, target.localScale.z), endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
        }

        /// <summary>A Sequence moving the position to endValue with numJumps arcs of jumpPower height.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Tweener jump = Position(target, endValue, duration, (a, b, t) =>
            {
                float phase = t * numJumps % 1;
                return TweenMath.Lerp(a, b, t) + Vector3.up * (jumpPower * (1 - (1 - 2 * phase) * (1 - 2 * phase)));
            }).SetEase(Ease.Linear);
            Sequence s = DOTween.Sequence().Append(jump).SetEase(Ease.OutQuad);
            s.target = target;
            return s;
        }

        /// <summary>Moves the position along a Catmull-Rom curve from where it is through the waypoints.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are not used, so the path is the
            // stub's Catmull-Rom curve; the tween's start position goes into points[0] each time
            // the curve is evaluated.
            var points = new Vector3[path.Length + 1];
            path.CopyTo(points, 1);
            return Position(target, path[path.Length - 1], duration, (a, b, t) =>
            {
                points[0] = a;
                return TweenMath.Path(points, t);
            });
        }

        /// <summary>Nothing is random here, so a punch swings as a shake does.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10)
        {
            return target.DOShakePosition(duration, punch, vibrato);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // randomness is not used, so the shake is the same on every run, where DOTween shakes
            // in random directions.
            int n = Math.Max(2, (int)(vibrato * duration));
            return LocalPosition(target, strength, duration, (a, b, t) => a + strength * TweenMath.Wave(t, n, fadeOut), (from, end) => from)
                .SetEase(Ease.Linear);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, 0), vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var shake = new Vector3(strength, strength, 0);
            return new TweenerCore<Vector3>(target, () => target.localScale, v => target.localScale = v, shake, duration,
                (a, b, t) => a + shake * TweenMath.Wave(t, n, fadeOut), (from, end) => from).SetEase(Ease.Linear);
        }

        private static Tweener Position(Transform target, Vector3 endValue, float duration, Func<Vector3, Vector3, float, Vector3> lerp)
        {
            return new TweenerCore<Vector3>(target, () => target.position, v => target.position = v, endValue, duration, lerp);
        }

        private static Tweener LocalPosition(Transform target, Vector3 endValue, float duration, Func<Vector3, Vector3, float, Vector3> lerp,
            Func<Vector3, Vector3, Vector3> resolveEnd = null)
        {
            return new TweenerCore<Vector3>(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, lerp, resolveEnd);
        }

        private static float Shortest(float degrees)
        {
            degrees %= 360;
            return degrees > 180 ? degrees - 360 : degrees < -180 ? degrees + 360 : degrees;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, TweenMath.Lerp);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.ToFloat(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.ToFloat(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration);
        }

        /// <summary>For images and texts.</summary>
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new TweenerCore<Color>(target, () => target.color, c => target.color = c, endValue, duration, TweenMath.Lerp);
        }

        /// <summary>For images and texts: tweens the alpha only, so the other channels stay as they are.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.ToFloat(target, () => target.fillAmount, f => target.fillAmount = f, Math.Clamp(endValue, 0, 1), duration);
        }
    }
}
