// Stand-in for DOTween's static entry point and tween manager; a hidden "[DOTween]" behaviour advances the tweens each engine frame.
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent component;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t) { distance = (a, b) => Math.Abs(b - a) });
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t)) { distance = (a, b) => Math.Abs(b - a) });
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped) { distance = Vector3.Distance });
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>Kills the running tweens whose target or id is <paramref name="targetOrId"/>; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                if (complete) t.DoComplete();
                t.DoKill();
                count++;
            }
            return count;
        }

        /// <summary>Sends the tweens whose target or id is <paramref name="targetOrId"/> to their end; returns how many.</summary>
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int count = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                // withCallbacks is ignored in this stub, whereas in DOTween passing true makes a
                // completed Sequence also fire its internal callbacks.
                if (t.isComplete || t.loops < 0) continue;
                t.DoComplete();
                count++;
            }
            return count;
        }

        static List<Tween> Matching(object targetOrId)
        {
            List<Tween> found = new List<Tween>();
            if (targetOrId == null) return found;
            foreach (Tween t in tweens)
                if (t.active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))) found.Add(t);
            return found;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            EnsureComponent();
            tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        // A fresh engine (Engine.Reset) drops the hook object; the tweens of the old world go with it.
        static void EnsureComponent()
        {
            if (component != null && UnityEngine.Object.FindObjectOfType<DOTweenComponent>() == component) return;
            tweens.Clear();
            GameObject go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            component = go.AddComponent<DOTweenComponent>();
        }

        internal static void Update(UpdateType type, float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.updateType != type) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.DoKill(); continue; }
                try
                {
                    t.Advance(t.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed after an error in its target: " + e.Message);
                    t.DoKill();
                    continue;
                }
                if (t.active && t.isComplete && t.autoKill) t.DoKill();
            }
        }

        internal static Coroutine WaitFor(Tween t)
        {
            EnsureComponent();
            return component.StartCoroutine(WaitRoutine(t));
        }

        static IEnumerator WaitRoutine(Tween t)
        {
            while (t.active && !t.isComplete) yield return null;
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The hidden behaviour on "[DOTween]" that steps every tween with the engine's frames.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime); }
        void LateUpdate() { DOTween.Update(UpdateType.Late, Time.deltaTime, Time.unscaledDeltaTime); }
        void FixedUpdate() { DOTween.Update(UpdateType.Fixed, Time.deltaTime, Time.fixedDeltaTime); }
    }
}
