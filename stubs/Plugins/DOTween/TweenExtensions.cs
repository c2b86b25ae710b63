// Stand-in for DOTween's TweenSettingsExtensions (fluent setters, sequence building) and TweenExtensions (control and queries).
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active) { t.easeType = ease; t.easeCurve = null; }
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null && t.active) { t.easeType = Ease.INTERNAL_Custom; t.easeCurve = animCurve; }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, t != null ? t.loopType : LoopType.Restart);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || !t.active || t.sequenceParent != null) return t;
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null && t.active) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return SetUpdate(t, UpdateType.Normal, isIndependentUpdate);
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            if (t != null && t.active) { t.updateType = updateType; t.isIndependentUpdate = isIndependentUpdate; }
            return t;
        }

        /// <summary>The duration given at creation becomes a speed (units per second).</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            if (t != null && t.active && !t.startupDone) t.isSpeedBased = isSpeedBased;
            return t;
        }

        /// <summary>Swaps the ends: the target jumps at once to the given value and tweens back to the value it had.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            if (t != null && t.active) t.SetFrom();
            return t;
        }

        /// <summary>Path tweens only: faces the point <paramref name="lookAhead"/> (0..1 of the path) ahead.</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            if (t is PathTweener p && p.active) p.lookAhead = lookAhead < 0.0001f ? 0.0001f : lookAhead;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onStart = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onPlay = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active) t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active) s.Add(s.duration, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.active && !s.startupDone) s.AddInterval(interval);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null && s.active) s.Add(atPosition, t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            if (complete) t.DoComplete();
            t.DoKill();
        }

        public static void Complete(this Tween t)
        {
            if (t == null || t.sequenceParent != null) return;
            t.DoComplete();
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.sequenceParent == null) t.DoPlay();
            return t;
        }

        /// <summary>
        /// Fires no pause callback here; DOTween's Pause calls OnPause.
        /// </summary>
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.sequenceParent == null) t.isPlaying = false;
            return t;
        }

        /// <summary>Rewinds to the start values and plays again (OnPlay fires again; OnStart only ever fires once).</summary>
        public static void Restart(this Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.Rewind();
            t.isPlaying = false;
            t.DoPlay();
        }

        /// <summary>Sends the tween to <paramref name="to"/> seconds (loops included) and plays or pauses it.</summary>
        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.GotoElapsed(to);
            t.isPlaying = andPlay && !t.isComplete;
            if (t.isComplete && t.autoKill) t.DoKill();
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }

        public static bool IsPlaying(this Tween t) { return t != null && t.active && t.isPlaying; }

        /// <summary>A yield instruction that waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            if (t == null || !t.active) return null;
            return DOTween.WaitFor(t);
        }
    }
}
