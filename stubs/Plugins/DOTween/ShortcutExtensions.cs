// Stand-in for DOTween's ShortcutExtensions: tweens on Transform, Material and any Component (the component is the tween's target).
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Vector3Tween(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            DOSetter<Vector3> set = snapping ? v => setter(new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z))) : setter;
            Tweener t = DOTween.To(getter, set, endValue, duration);
            t.target = target;
            return t;
        }

        static Tweener FloatTween(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
        {
            DOSetter<float> set = snapping ? v => setter(Mathf.Round(v)) : setter;
            Tweener t = DOTween.To(getter, set, endValue, duration);
            t.target = target;
            return t;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Tweens the world euler angles; RotateMode.Fast takes the shortest way round on each axis.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenerCore<Vector3> t = (TweenerCore<Vector3>)Vector3Tween(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, false);
            // Both add modes just add the given angles to the starting world euler angles, whereas
            // DOTween adds the rotation around world or local axes; FastBeyond360 gets no end
            // adjustment.
            if (mode == RotateMode.Fast)
                t.fixEnd = (start, end) => start + new Vector3(Mathf.DeltaAngle(start.x, end.x), Mathf.DeltaAngle(start.y, end.y), Mathf.DeltaAngle(start.z, end.z));
            else if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
                t.fixEnd = (start, end) => start + end;
            return t;
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Tweener t = DOTween.Add(new TweenerCore<Quaternion>(() => target.rotation, q => target.rotation = q, endValue, duration, Quaternion.SlerpUnclamped) { distance = Quaternion.Angle });
            t.target = target;
            return t;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            DOSetter<Vector3> set = snapping ? v => target.localPosition = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : (DOSetter<Vector3>)(v => target.localPosition = v);
            // The randomness argument is ignored in this stub, and each offset is drawn
            // independently on every axis, while DOTween uses randomness to limit how far each
            // shake's direction can turn.
            Tweener t = DOTween.Add(new ShakeTweener(() => target.localPosition, set, duration, strength, vibrato, fadeOut));
            t.target = target;
            return t;
        }

        /// <summary>Moves along the waypoints, starting from the transform's current position.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // The pathType, resolution and gizmoColor arguments are ignored, so every path here is
            // straight segments, unlike DOTween, where CatmullRom and CubicBezier paths curve
            // through the waypoints.
            return DOTween.Add(new PathTweener(target, path ?? new Vector3[0], duration, pathMode));
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return FloatTween(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, false);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return ColorTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            return ColorTween(target, () => target.GetColor(property), c => target.SetColor(property, c), endValue, duration);
        }

        internal static Tweener ColorTween(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            Tweener t = DOTween.Add(new TweenerCore<Color>(getter, setter, endValue, duration, Color.LerpUnclamped));
            t.target = target;
            return t;
        }

        /// <summary>Completes every tween whose target is this component; returns how many.</summary>
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.Complete(target, withCallbacks);
        }

        /// <summary>Kills every tween whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
