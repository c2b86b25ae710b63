// Stand-in for Unity's Animator, AnimatorStateInfo, RuntimeAnimatorController, StateMachineBehaviour, AnimationEvent and legacy Animation (state kept and timed, nothing animated).
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_Name, m_Tag;
        internal float m_NormalizedTime, m_Length;

        public int fullPathHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_Name; } }
        public int tagHash { get { return m_Tag; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullPath || h == m_Name; }
    }

    /// <summary>Keeps the parameters and, per layer, the state last played. A state lasts as long as the controller's clip of
    /// its name, else one second (as an empty state does in Unity), and its normalized time runs on with the clock and speed;
    /// the clip's events are sent to the animator's object as its time passes them.</summary>
    public class Animator : Behaviour
    {
        sealed class LayerState { public int fullPath, shortName; public float startTime, startNormalized, eventsDoneUntil; }

        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
        readonly Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        [field: SerializeField] public float speed { get; set; } = 1f;
        [field: SerializeField] public AnimatorUpdateMode updateMode { get; set; }
        [field: SerializeField] public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        T Get<T>(int id) { return parameters.TryGetValue(id, out object v) && v is T t ? t : default(T); }

        public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
        public void SetBool(int id, bool value) { parameters[id] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }
        public void SetTrigger(string name) { parameters[StringToHash(name)] = true; }
        public void SetTrigger(int id) { parameters[id] = true; }
        public void ResetTrigger(string name) { parameters[StringToHash(name)] = false; }
        public void ResetTrigger(int id) { parameters[id] = false; }

        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { return layerWeights.TryGetValue(layerIndex, out float w) ? w : layerIndex == 0 ? 1f : 0f; }

        float Now { get { return updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; } }

        void Enter(string name, int hash, int layer, float normalizedTime)
        {
            if (layer < 0) layer = 0;
            int fullPath = name != null && layer == 0 ? StringToHash("Base Layer." + name) : hash;
            layers.TryGetValue(layer, out LayerState current);
            bool same = current != null && (current.shortName == hash || current.fullPath == hash);
            // Negative infinity keeps the time of a state already playing, else starts it from the beginning.
            if (float.IsNegativeInfinity(normalizedTime) && same) return;
            // The controller's state machine behaviours hear the state left and the state entered (not a state played again).
            StateMachineBehaviour[] behaviours = runtimeAnimatorController != null && !same ? runtimeAnimatorController.behaviours : System.Array.Empty<StateMachineBehaviour>();
            if (current != null) foreach (StateMachineBehaviour b in behaviours) b.OnStateExit(this, GetCurrentAnimatorStateInfo(layer), layer);
            layers[layer] = new LayerState
            {
                fullPath = same ? current.fullPath : fullPath,
                shortName = same ? current.shortName : hash,
                startTime = Now,
                startNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime,
                eventsDoneUntil = -1f,
            };
            foreach (StateMachineBehaviour b in behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(layer), layer);
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Enter(stateName, StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { Enter(null, stateNameHash, layer, normalizedTime); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { Enter(stateName, StringToHash(stateName), layer, normalizedTimeOffset); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) { Enter(null, stateHashName, layer, normalizedTimeOffset); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) { Enter(stateName, StringToHash(stateName), layer, fixedTimeOffset); }
        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) { Enter(null, stateHashName, layer, fixedTimeOffset); }

        AnimationClip Clip(int stateHash)
        {
            return runtimeAnimatorController == null ? null : runtimeAnimatorController.animationClips.FirstOrDefault(c => StringToHash(c.name) == stateHash);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!layers.TryGetValue(layerIndex, out LayerState s)) return new AnimatorStateInfo { m_Length = 1f };
            AnimationClip clip = Clip(s.shortName);
            float length = clip != null && clip.length > 0f ? clip.length : 1f;
            return new AnimatorStateInfo
            {
                m_FullPath = s.fullPath,
                m_Name = s.shortName,
                m_Length = length,
                m_NormalizedTime = s.startNormalized + (Now - s.startTime) * speed / length,
            };
        }

        /// <summary>After the frame's updates: the events of each layer's clip whose time the state has reached, once per play.</summary>
        internal void SendAnimationEvents()
        {
            if (runtimeAnimatorController == null || runtimeAnimatorController.animationClips.Length == 0) return;
            foreach (KeyValuePair<int, LayerState> layer in layers.ToArray())
            {
                AnimationClip clip = Clip(layer.Value.shortName);
                if (clip == null) continue;
                float time = GetCurrentAnimatorStateInfo(layer.Key).normalizedTime * clip.length;
                foreach (AnimationEvent e in clip.events)
                    if (e.time > layer.Value.eventsDoneUntil && e.time <= time && layers[layer.Key] == layer.Value)
                        gameObject.SendMessage(e.functionName, e.stringParameter, SendMessageOptions.DontRequireReceiver);
                layer.Value.eventsDoneUntil = time;
            }
        }

        /// <summary>Back to the entry state: the layers forget the state played.</summary>
        public void Rebind() { layers.Clear(); }
    }

    /// <summary>The animator controller asset: here only the state machine behaviours its layers hold and the clips its states
    /// play, a state playing the clip of its name (the editor sets them up in Unity; the host gives them).</summary>
    public class RuntimeAnimatorController : Object
    {
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class AnimationClip : Object
    {
        /// <summary>The clip's length in seconds (from its curves in Unity; set with the clip's data here).</summary>
        public float length { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
    }

    /// <summary>A function that a clip calls, by name, on the animator's object when its time is reached.</summary>
    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
        public string stringParameter;
    }

    /// <summary>A clip playing in a legacy Animation: its time runs on with the clock and speed while enabled.</summary>
    public sealed class AnimationState
    {
        float baseTime, startedAt;
        bool m_Enabled;

        internal AnimationState(AnimationClip clip, string name, WrapMode wrapMode) { this.clip = clip; this.name = name; this.wrapMode = wrapMode; }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }

        bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }

        public float time
        {
            get { return m_Enabled ? baseTime + (Time.time - startedAt) * speed : baseTime; }
            set { baseTime = value; startedAt = Time.time; }
        }
        public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

        // A clip that does not loop stops by itself at its end.
        public bool enabled
        {
            get { return m_Enabled && (Loops || time < length); }
            set { if (value && !m_Enabled) startedAt = Time.time; else if (!value && m_Enabled) baseTime = time; m_Enabled = value; }
        }
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        [field: SerializeField] public AnimationClip clip { get; set; }
        [field: SerializeField] public WrapMode wrapMode { get; set; }

        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState(clip, newName, clip.wrapMode != WrapMode.Default ? clip.wrapMode : wrapMode); }

        public AnimationState this[string name]
        {
            get
            {
                if (!states.ContainsKey(name) && clip != null && clip.name == name) AddClip(clip, name);
                return states.TryGetValue(name, out AnimationState s) ? s : null;
            }
        }

        public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in states.Values) s.enabled = false;
            state.time = 0f;
            state.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0f; }
        }
    }
}
