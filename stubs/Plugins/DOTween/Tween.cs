// Stand-in for DOTween's Tween, Tweener and Sequence: timed value changes advanced by the [DOTween] frame hook.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal object id;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal float easeOvershoot = 1.70158f;
        internal float easePeriod;
        internal bool autoKill = true;
        internal bool isIndependentUpdate;
        internal UpdateType updateType = UpdateType.Normal;
        internal bool isSpeedBased;
        internal Sequence sequenceParent;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool startupDone;
        internal bool playedOnce;
        internal int completedLoops;
        internal float position;

        internal TweenCallback onStart, onPlay, onUpdate, onStepComplete, onComplete, onKill;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }
        internal float Elapsed { get { return completedLoops * duration + position; } }

        internal abstract void Startup();
        internal abstract void Apply(float eased, int loopIndex);

        /// <summary>Moves to <paramref name="elapsed"/> seconds from the start (loops included) and fires the callbacks crossed.</summary>
        internal void GotoElapsed(float elapsed)
        {
            if (!startupDone) { startupDone = true; Startup(); }
            if (!playedOnce)
            {
                playedOnce = true;
                if (onStart != null) onStart();
                if (onPlay != null) onPlay();
                if (!active) return;
            }
            int previousLoops = completedLoops;
            if (elapsed < 0f) elapsed = 0f;
            if (loops >= 0 && elapsed >= duration * loops) { completedLoops = loops; position = duration; }
            else if (duration <= 0f) { completedLoops = previousLoops + 1; position = 0f; }
            else
            {
                completedLoops = (int)(elapsed / duration);
                position = elapsed - completedLoops * duration;
            }
            if (loops < 0 || completedLoops < loops) isComplete = false;
            ApplyCurrent();
            if (!active) return;
            if (onUpdate != null) onUpdate();
            if (onStepComplete != null)
                for (int i = previousLoops; i < completedLoops && i < previousLoops + 100 && active; i++) onStepComplete();
            if (loops >= 0 && completedLoops >= loops && !isComplete)
            {
                isComplete = true;
                isPlaying = false;
                if (onComplete != null) onComplete();
            }
        }

        internal void ApplyCurrent()
        {
            int loopIndex = completedLoops;
            float pos = position;
            if (loops >= 0 && completedLoops >= loops) { loopIndex = Math.Max(0, loops - 1); pos = duration; }
            float t = duration > 0f ? pos / duration : 1f;
            if (loopType == LoopType.Yoyo && (loopIndex & 1) == 1) t = 1f - t;
            float eased = EaseManager.Evaluate(easeCurve != null ? Ease.INTERNAL_Custom : easeType, easeCurve, t, easeOvershoot, easePeriod);
            Apply(eased, loopType == LoopType.Incremental ? loopIndex : 0);
        }

        /// <summary>One frame of a root tween.</summary>
        internal void Advance(float dt)
        {
            if (!active || !isPlaying) return;
            GotoElapsed(Elapsed + dt);
        }

        /// <summary>
        /// No rewind callback fires here, unlike DOTween's OnRewind.
        /// </summary>
        internal void Rewind()
        {
            completedLoops = 0;
            position = 0f;
            isComplete = false;
            if (startupDone) ApplyCurrent();
        }

        internal void DoComplete()
        {
            if (!active || loops < 0) return;
            if (!isComplete) GotoElapsed(FullDuration);
            isPlaying = false;
            if (autoKill) DoKill();
        }

        internal virtual void DoKill()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            DOTween.Remove(this);
            if (onKill != null) onKill();
        }

        internal void DoPlay()
        {
            if (!active || isPlaying || isComplete) return;
            isPlaying = true;
            if (playedOnce && onPlay != null) onPlay();
        }
    }

    public abstract class Tweener : Tween
    {
        internal bool isFrom;
        internal virtual void SetFrom() { }
    }

    /// <summary>A tweener over values of type T read and written through a getter/setter pair.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        internal Func<T, T, float> distance;
        internal Func<T, T, T> fixEnd;
        internal T startValue, endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void SetFrom()
        {
            if (startupDone || isFrom) return;
            isFrom = true;
            startValue = endValue;
            endValue = getter();
            setter(startValue);
        }

        internal override void Startup()
        {
            if (!isFrom) startValue = getter();
            if (fixEnd != null) endValue = fixEnd(startValue, endValue);
            if (isSpeedBased && distance != null)
                duration = duration > 0f ? distance(startValue, endValue) / duration : 0f;
        }

        internal override void Apply(float eased, int loopIndex)
        {
            setter(lerp(startValue, endValue, eased + loopIndex));
        }
    }

    /// <summary>Shakes a position around the value it had when the shake started, and ends back on it.</summary>
    internal sealed class ShakeTweener : Tweener
    {
        readonly DOGetter<Vector3> getter;
        readonly DOSetter<Vector3> setter;
        readonly Vector3 strength;
        readonly int vibrato;
        readonly bool fadeOut;
        Vector3 origin;
        Vector3[] offsets;

        internal ShakeTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            this.getter = getter;
            this.setter = setter;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = vibrato;
            this.fadeOut = fadeOut;
            easeType = Ease.Linear;
        }

        internal override void Startup()
        {
            origin = getter();
            int shakes = Math.Max(2, (int)(vibrato * duration));
            offsets = new Vector3[shakes + 1];
            for (int i = 1; i < shakes; i++)
            {
                float decay = fadeOut ? 1f - (float)i / shakes : 1f;
                offsets[i] = new Vector3(UnityEngine.Random.Range(-1f, 1f) * strength.x, UnityEngine.Random.Range(-1f, 1f) * strength.y, UnityEngine.Random.Range(-1f, 1f) * strength.z) * decay;
            }
        }

        internal override void Apply(float eased, int loopIndex)
        {
            float p = Mathf.Clamp01(eased) * (offsets.Length - 1);
            int i = Math.Min((int)p, offsets.Length - 2);
            setter(origin + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], p - i));
        }
    }

    /// <summary>Moves a transform along straight segments from its current position through the waypoints, at constant speed.</summary>
    internal sealed class PathTweener : Tweener
    {
        readonly Transform target3D;
        readonly Vector3[] waypoints;
        readonly PathMode mode;
        Vector3[] points;
        float[] lengths;
        float totalLength;
        internal float lookAhead = -1f;

        internal PathTweener(Transform target, Vector3[] waypoints, float duration, PathMode mode)
        {
            target3D = target;
            this.waypoints = waypoints;
            this.duration = duration;
            this.mode = mode;
            this.target = target;
        }

        internal override void Startup()
        {
            points = new Vector3[waypoints.Length + 1];
            points[0] = target3D.position;
            Array.Copy(waypoints, 0, points, 1, waypoints.Length);
            lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            totalLength = lengths[lengths.Length - 1];
            if (isSpeedBased) duration = duration > 0f ? totalLength / duration : 0f;
        }

        Vector3 PointAt(float t)
        {
            if (points.Length == 1 || totalLength <= 0f) return points[points.Length - 1];
            float d = Mathf.Clamp01(t) * totalLength;
            int i = 1;
            while (i < lengths.Length - 1 && lengths[i] < d) i++;
            float seg = lengths[i] - lengths[i - 1];
            return seg > 0f ? Vector3.LerpUnclamped(points[i - 1], points[i], (d - lengths[i - 1]) / seg) : points[i];
        }

        internal override void Apply(float eased, int loopIndex)
        {
            Vector3 p = PointAt(eased);
            target3D.position = p;
            if (lookAhead < 0f || mode == PathMode.Ignore) return;
            Vector3 dir = PointAt(Math.Min(1f, eased + lookAhead)) - p;
            if (eased + lookAhead > 1f || dir.sqrMagnitude < 1e-8f) dir = p - PointAt(Math.Max(0f, eased - lookAhead));
            // Sidescroller2D gets a full 3D look rotation here; DOTween keeps that mode to
            // rotation in the XY plane.
            if (mode == PathMode.TopDown2D) dir.y = 0f;
            if (dir.sqrMagnitude > 1e-8f) target3D.rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
    }

    public sealed class Sequence : Tween
    {
        struct Item { public float start; public Tween tween; }
        readonly List<Item> items = new List<Item>();
        float lastTime;

        internal Sequence() { easeType = Ease.Linear; }

        internal void Add(float atPosition, Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null || t == this || startupDone) return;
            DOTween.Remove(t);
            t.sequenceParent = this;
            if (t.loops < 0) t.loops = 1;
            items.Add(new Item { start = atPosition, tween = t });
            duration = Math.Max(duration, atPosition + t.FullDuration);
        }

        internal void AddInterval(float interval) { duration += interval; }

        internal override void Startup() { }

        internal override void Apply(float eased, int loopIndex)
        {
            float time = eased * duration;
            bool backwards = time < lastTime;
            lastTime = time;
            for (int n = 0; n < items.Count; n++)
            {
                Item item = items[backwards ? items.Count - 1 - n : n];
                Tween t = item.tween;
                if (!t.active) continue;
                float local = time - item.start;
                float full = t.FullDuration;
                if (local < 0f)
                {
                    if (t.startupDone && (t.Elapsed > 0f || t.isComplete)) t.Rewind();
                    continue;
                }
                if (local >= full && t.isComplete) continue;
                t.GotoElapsed(Math.Min(local, full));
            }
        }

        internal override void DoKill()
        {
            if (!active) return;
            base.DoKill();
            foreach (Item item in items)
            {
                item.tween.sequenceParent = null;
                item.tween.DoKill();
            }
        }
    }
}
