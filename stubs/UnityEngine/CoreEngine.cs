// Stand-in for the Unity player loop: component messages, coroutines, Invoke, deferred Destroy, Instantiate and Time (plain engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The frame loop that a host (or a test) steps: Engine.Step(dt) runs one frame.</summary>
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly List<Component> deferredAwake = new List<Component>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static int buildDepth;
        internal static bool buildingAsset;
        static float fixedAccumulator;

        internal sealed class Invocation
        {
            public readonly string method; public float at; public readonly float repeat;
            public Invocation(string method, float at, float repeat) { this.method = method; this.at = at; this.repeat = repeat; }
        }

        /// <summary>Clears every object and the clock (for a fresh start in tests).</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear(); pendingDestroy.Clear(); deferredAwake.Clear(); nextFrame.Clear(); buildDepth = 0; buildingAsset = false;
            Time.Reset();
            Input.ResetInputAxes();
            SceneManagement.SceneManager.ResetState();
            AssetBundle.UnloadAllAssetBundles(true);
        }

        /// <summary>Runs <paramref name="build"/> as a scene load does: objects it creates are awoken after it returns,
        /// so the fields it sets are seen by Awake.</summary>
        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally { buildDepth--; }
            if (buildDepth == 0) FlushAwake();
        }

        /// <summary>Builds a prefab asset: its objects are outside every scene and never run until instantiated.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            buildDepth++;
            try { return build(); }
            finally { buildDepth--; buildingAsset = was; deferredAwake.RemoveAll(c => c.attachedTo.isAsset); }
        }

        /// <summary>Wakes the components waiting (only those of <paramref name="tree"/> when given: an object instantiated while
        /// others wake leaves theirs for later, as in Unity).</summary>
        static void FlushAwake(ICollection<Component> tree = null)
        {
            while (true)
            {
                int i = tree == null ? (deferredAwake.Count > 0 ? 0 : -1) : deferredAwake.FindIndex(tree.Contains);
                if (i < 0) return;
                Component c = deferredAwake[i];
                deferredAwake.RemoveAt(i);
                if (!c.destroyed && !c.awoken && c.attachedTo.activeInHierarchy) AwakeAndEnable(c);
            }
        }

        /// <summary>Runs <paramref name="answer"/> at the start of the next frame, as the player delivers a platform's answers.</summary>
        internal static void NextFrame(Action answer) { nextFrame.Add(answer); }

        public static void Step() { Step(1f / 60f); }
        public static void Step(float dt)
        {
            SceneManagement.SceneManager.ProcessPendingLoad();
            Time.BeginFrame(dt);
            Action[] answers = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action answer in answers) answer();
            foreach (MonoBehaviour mb in Behaviours()) if (!mb.started && mb.enabled && !DestroyPending(mb)) { mb.started = true; Call(mb, "Start"); }

            if (Time.timeScale > 0f)
            {
                fixedAccumulator += Time.deltaTime;
                while (fixedAccumulator >= Time.fixedDeltaTime)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    foreach (MonoBehaviour mb in Behaviours()) if (mb.enabled) Call(mb, "FixedUpdate");
                    Time.inFixedStep = false;
                    RunCoroutines(Coroutine.Phase.Fixed);
                }
            }
            foreach (MonoBehaviour mb in Behaviours()) if (mb.enabled && mb.started) Call(mb, "Update");
            RunInvokes();
            RunCoroutines(Coroutine.Phase.Frame);
            // The animators' clips send their events after the updates, as Unity's animation update does.
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && !g.isAsset && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray()) if (c is Animator animator && animator.enabled && !animator.destroyed) animator.SendAnimationEvents();
            foreach (MonoBehaviour mb in Behaviours()) if (mb.enabled && mb.started) Call(mb, "LateUpdate");
            // Unity calls OnGUI at least twice a frame, once per GUI event such as layout and
            // repaint, while here each behaviour gets one call per frame.
            foreach (MonoBehaviour mb in Behaviours()) if (mb.enabled && mb.started) Call(mb, "OnGUI");
            RunCoroutines(Coroutine.Phase.EndOfFrame);
            ProcessDestroys();
        }

        /// <summary>Steps frames until <paramref name="seconds"/> of unscaled time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0f; t < seconds; t += dt) Step(dt);
        }

        /// <summary>Sends OnApplicationPause(true) and OnApplicationQuit to every behaviour, as the player does on exit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours()) CallMessage(mb, "OnApplicationPause", true);
            foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || g.isAsset || !g.activeInHierarchy) continue;
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) yield return mb;
            }
        }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && !g.isAsset).ToArray(); }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject g in SceneObjects())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (Component c in g.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled)) yield return c;
            }
        }

        internal static void Register(GameObject g) { objects.Add(g); }

        internal static Component NewComponent(Type type, GameObject attachedTo)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.attachedTo = attachedTo;
            if (c is MonoBehaviour) FillSerialized(c, 0);
            return c;
        }

        // The engine's serializer gives a created component empty strings, arrays, lists and serializable objects where its fields are null.
        static void FillSerialized(object target, int depth)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (depth < 7 && ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object value = Activator.CreateInstance(ft);
                        FillSerialized(value, depth + 1);
                        f.SetValue(target, value);
                    }
                }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.attachedTo.isAsset || buildDepth > 0) { deferredAwake.Add(c); return; }
            if (c.attachedTo.activeInHierarchy) AwakeAndEnable(c);
        }

        static void AwakeAndEnable(Component c)
        {
            c.awoken = true;
            Call(c, "Awake");
            if (!c.destroyed && c is Behaviour b && b.enabled && c.attachedTo.activeInHierarchy) Call(c, "OnEnable");
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            foreach (GameObject o in g.SelfAndDescendants(true).ToArray())
            {
                if (nowActive != o.activeInHierarchy && o != g) continue;
                foreach (Component c in o.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (nowActive)
                    {
                        if (!c.awoken) { if (buildDepth > 0 || o.isAsset) { if (!deferredAwake.Contains(c)) deferredAwake.Add(c); } else AwakeAndEnable(c); }
                        else if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
                    }
                    else if (c.awoken)
                    {
                        if (c is MonoBehaviour mb) foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop();
                        if (c is Behaviour b && b.enabled) Call(c, "OnDisable");
                    }
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            methodCache[(type, name)] = m;
            return m;
        }

        internal static void Call(Component c, string message) { CallMessage(c, message, null); }

        internal static bool CallMessage(Component c, string message, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object result;
            try { result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            // A Start or message that is a coroutine runs as one.
            if (result is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
            return true;
        }

        static void RunInvokes()
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || g.isAsset) continue;
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed || mb.invocations.Count == 0) continue;
                    foreach (Invocation inv in mb.invocations.ToArray())
                    {
                        if (Time.time < inv.at || !mb.invocations.Contains(inv)) continue;
                        if (inv.repeat > 0f) inv.at += inv.repeat; else mb.invocations.Remove(inv);
                        Call(mb, inv.method);
                    }
                }
            }
        }

        static void RunCoroutines(Coroutine.Phase phase)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || g.isAsset) continue;
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed)
                        foreach (Coroutine co in mb.coroutines.ToArray()) co.Tick(phase);
            }
        }

        // An object destroyed in its Awake is gone before its Start.
        static bool DestroyPending(Component c)
        {
            return pendingDestroy.Any(e => e.at <= Time.time && (ReferenceEquals(e.obj, c) || ReferenceEquals(e.obj, c.gameObject)));
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add((obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            foreach (var entry in pendingDestroy.ToArray())
            {
                if (entry.at > Time.time) continue;
                pendingDestroy.Remove(entry);
                if (entry.obj) DestroyNow(entry.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = g.activeInHierarchy;
                foreach (Component c in g.components.ToArray()) DestroyComponent(c, active);
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c, c.attachedTo.activeInHierarchy);
                c.attachedTo.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb) { foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop(); mb.invocations.Clear(); }
            if (c.awoken)
            {
                if (active && c is Behaviour b && b.enabled) Call(c, "OnDisable");
                Call(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>Destroys every root object of a scene (or every object not kept across loads when sceneName is null).</summary>
        internal static void UnloadScene(string sceneName, bool allButKept)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || g.isAsset || g.transform.parent != null) continue;
                if (allButKept ? g.sceneName != null : g.sceneName == sceneName) DestroyNow(g);
            }
            pendingDestroy.RemoveAll(e => !e.obj);
        }

        // Instantiate: a new object tree whose components get copies of the original's serialized fields,
        // with references inside the copied tree pointed at the copies, as the engine does.
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3 position, Quaternion rotation, bool setPose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)original.CloneShell();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            buildDepth++;
            GameObject root;
            try
            {
                root = CloneTree(source, map, pairs);
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, worldSpace);
                if (setPose) { root.transform.position = position; root.transform.rotation = rotation; }
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
            }
            finally { buildDepth--; }
            if (buildDepth == 0) FlushAwake(new HashSet<Component>(pairs.Select(p => p.to)));
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            bool wasAsset = buildingAsset;
            buildingAsset = false;
            var g = new GameObject(source.name, source.transform.GetType());
            buildingAsset = wasAsset;
            g.tag = source.tag; g.layer = source.layer;
            map[source] = g;
            Transform t = g.transform, st = source.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[st] = t;
            pairs.Add((st, t));
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = NewComponent(c.GetType(), g);
                g.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            // An object wakes before its children, as in Unity.
            foreach (var (from, to) in pairs) if (to.attachedTo == g && !(to is Transform)) ComponentAdded(to);
            foreach (Transform child in st.children) CloneTree(child.gameObject, map, pairs).transform.SetParent(t, false);
            if (!source.activeSelf) g.SetActive(false);
            return g;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f) || (from is Behaviour && f.DeclaringType == typeof(Behaviour)))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : v;
            Type type = v.GetType();
            if (type.IsArray)
            {
                var src = (Array)v;
                Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map), i);
                return dst;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var dst = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v) dst.Add(CopyValue(item, map));
                return dst;
            }
            // Unlike Unity, whose serializer skips a field holding a class not marked Serializable
            // and so leaves the clone's field as its initializer set it, such an object is shared
            // here by reference with the original.
            if (type.IsValueType || !type.IsSerializable) return v;
            object copy;
            try { copy = Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
            return copy;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime * timeScale : frameDelta; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Unlike Unity, where it is wall-clock time since startup, it is the sum of the stepped
        /// frame deltas, so it changes only when Engine.Step or Engine.Reset runs.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        /// <summary>
        /// Unity gives the time at which the latest fixed step began, while here it is the frame's
        /// scaled time, inside FixedUpdate as well.
        /// </summary>
        public static float fixedTime { get { return time; } }
        /// <summary>
        /// Unity smooths deltaTime over recent frames, while here it is the current deltaTime
        /// unchanged.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333f;
        public static int frameCount { get; private set; }
        internal static bool inFixedStep;
        static float frameDelta, levelLoadTime;

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // dt is taken as given, unlike Unity, which caps a frame's delta at maximumDeltaTime.
            // With timeScale 1, Step(1f) adds a whole second, and Step then runs about fifty fixed
            // steps of 0.02 in that one frame.
            frameDelta = dt * timeScale;
            time += frameDelta;
        }
        internal static void LevelLoaded() { levelLoadTime = time; }
        internal static void Reset() { time = 0f; unscaledTime = 0f; unscaledDeltaTime = 0f; frameDelta = 0f; frameCount = 0; timeScale = 1f; levelLoadTime = 0f; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Frame, Fixed, EndOfFrame }
        readonly MonoBehaviour attachedTo;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator root;
        internal string methodName;
        object waitingOn;
        float waitUntil;
        int startedFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour attachedTo, IEnumerator routine) { this.attachedTo = attachedTo; root = routine; stack.Push(routine); startedFrame = Time.frameCount; }

        internal void Stop() { done = true; stack.Clear(); attachedTo.coroutines.Remove(this); }

        bool Ready(Phase phase)
        {
            switch (waitingOn)
            {
                case null: return phase == Phase.Frame && Time.frameCount > startedFrame;
                case WaitForSeconds _: return phase == Phase.Frame && Time.time >= waitUntil;
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Phase.Fixed || (phase == Phase.Frame && Time.timeScale == 0f && Time.frameCount > startedFrame);
                case Coroutine c: return phase == Phase.Frame && c.done;
                case AsyncOperation op: return phase == Phase.Frame && op.isDone;
                case CustomYieldInstruction y: return phase == Phase.Frame && !y.keepWaiting;
                default: return phase == Phase.Frame && Time.frameCount > startedFrame;
            }
        }

        internal void Tick(Phase phase)
        {
            if (done || !Ready(phase)) return;
            Advance();
        }

        internal void Advance()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!moved) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waitingOn = y;
                startedFrame = Time.frameCount;
                if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
            if (!done) { done = true; attachedTo.coroutines.Remove(this); }
        }
    }
}
