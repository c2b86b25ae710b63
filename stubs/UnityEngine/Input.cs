// Stand-in for Unity's Input, KeyCode, Touch and TouchPhase: an input state that a host or test sets (nothing pressed by default).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>A press or release set between frames takes effect at the start of the next frame
    /// (GetKeyDown/GetKeyUp are true for that one frame), as the player samples input once a frame.</summary>
    public static class Input
    {
        sealed class ButtonState
        {
            public int down = int.MinValue, up = int.MinValue;
            public bool Held(int f) { return down <= f && (up < down || up > f); }
        }

        static readonly Dictionary<object, ButtonState> buttons = new Dictionary<object, ButtonState>();
        static Touch[] m_Touches = new Touch[0];

        static ButtonState State(object key)
        {
            if (!buttons.TryGetValue(key, out ButtonState s)) buttons[key] = s = new ButtonState();
            return s;
        }
        static void Set(object key, bool pressed)
        {
            ButtonState s = State(key);
            int next = Time.frameCount + 1;
            bool pending = s.down > s.up;
            if (pressed && !pending) s.down = next;
            else if (!pressed && pending) s.up = next;
        }
        static bool Held(object key) { return buttons.TryGetValue(key, out ButtonState s) && s.Held(Time.frameCount); }
        static bool Down(object key) { return buttons.TryGetValue(key, out ButtonState s) && s.down == Time.frameCount; }
        static bool Up(object key) { return buttons.TryGetValue(key, out ButtonState s) && s.up == Time.frameCount; }

        public static void SetKey(KeyCode key, bool pressed) { Set(key, pressed); }
        public static void SetMouseButton(int button, bool pressed) { Set(-1 - button, pressed); }
        public static void SetTouches(params Touch[] touches) { m_Touches = (Touch[])touches.Clone(); }

        /// <summary>Releases everything at once, as Unity's ResetInputAxes does.</summary>
        public static void ResetInputAxes() { buttons.Clear(); m_Touches = new Touch[0]; mousePosition = Vector3.zero; acceleration = Vector3.zero; }

        public static bool GetKey(KeyCode key) { return Held(key); }
        public static bool GetKeyDown(KeyCode key) { return Down(key); }
        public static bool GetMouseButton(int button) { return Held(-1 - button); }
        public static bool GetMouseButtonDown(int button) { return Down(-1 - button); }
        public static bool GetMouseButtonUp(int button) { return Up(-1 - button); }

        /// <summary>
        /// Settable here so a host or test can place the pointer and set the tilt; in Unity,
        /// mousePosition and acceleration are read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static int touchCount { get { return m_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])m_Touches.Clone(); } }
    }
}
