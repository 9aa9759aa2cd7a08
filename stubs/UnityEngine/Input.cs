// Stand-in for Unity's Input (UnityEngine): there is no device; the driver presses keys with Input.PressKey, which
// makes GetKeyDown true during the next frame, and may set mousePosition. No touches, no mouse buttons, axes at 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27,
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Driver: the key reads as pressed down (GetKeyDown) during the next frame.</summary>
        public static void PressKey(KeyCode key) { lock (pending) pending.Add(key); }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKey => down.Count > 0;

        /// <summary>Settable by the driver.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static float GetAxis(string axisName) => 0f;
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => new Touch();

        internal static void BeginFrame()
        {
            down.Clear();
            lock (pending)
            {
                down.UnionWith(pending);
                pending.Clear();
            }
        }

        internal static void EndFrame() => down.Clear();

        internal static void ResetState()
        {
            down.Clear();
            lock (pending) pending.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
