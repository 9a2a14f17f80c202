// Stand-in for UnityEngine.Input (keys, mouse buttons, axes), fed by the host through the Set* methods.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysHeldLastFrame = new HashSet<KeyCode>();
        private static readonly bool[] s_Mouse = new bool[7];
        private static readonly bool[] s_MouseDown = new bool[7];
        private static readonly bool[] s_MouseLastFrame = new bool[7];
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static Vector3 s_MousePosition;

        // ---- host side ----

        /// <summary>Host: holds (true) or releases (false) a key from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) s_KeysHeld.Add(key);
            else s_KeysHeld.Remove(key);
        }

        /// <summary>Host: holds or releases mouse button 0 (left), 1 (right) or 2 (middle).</summary>
        public static void SetMouseButton(int button, bool held)
        {
            if (button >= 0 && button < s_Mouse.Length) s_Mouse[button] = held;
        }

        /// <summary>Host: the value GetAxis(axisName) returns from now on (-1..1).</summary>
        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        // Start of a frame: a key counts as "down" in the first frame it is held.
        internal static void NewFrame()
        {
            s_KeysDown.Clear();
            foreach (KeyCode k in s_KeysHeld)
            {
                if (!s_KeysHeldLastFrame.Contains(k)) s_KeysDown.Add(k);
            }
            s_KeysHeldLastFrame.Clear();
            s_KeysHeldLastFrame.UnionWith(s_KeysHeld);
            for (int i = 0; i < s_Mouse.Length; i++)
            {
                s_MouseDown[i] = s_Mouse[i] && !s_MouseLastFrame[i];
                s_MouseLastFrame[i] = s_Mouse[i];
            }
        }

        internal static void Reset()
        {
            s_KeysHeld.Clear();
            s_KeysDown.Clear();
            s_KeysHeldLastFrame.Clear();
            for (int i = 0; i < s_Mouse.Length; i++)
            {
                s_Mouse[i] = false;
                s_MouseDown[i] = false;
                s_MouseLastFrame[i] = false;
            }
            s_Axes.Clear();
            s_MousePosition = Vector3.zero;
        }

        // ---- game side ----

        public static bool GetKey(KeyCode key)
        {
            return s_KeysHeldLastFrame.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < s_Mouse.Length && s_MouseLastFrame[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < s_Mouse.Length && s_MouseDown[button];
        }

        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }
    }
}
