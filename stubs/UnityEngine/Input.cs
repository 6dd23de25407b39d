// Stand-in for the Unity engine's Input (no engine on this machine): the pointer and keys the host
// presses; "down" and "up" last for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static bool s_down, s_held, s_up;
        static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }

        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }

        internal static void Press(Vector3 position)
        {
            mousePosition = position;
            s_down = s_held = true;
        }

        internal static void Release()
        {
            s_up = true;
            s_held = false;
        }

        // The key goes down for the next frame.
        internal static void PressKey(KeyCode key)
        {
            s_keysDown.Add(key);
        }

        internal static void EndFrame()
        {
            s_down = s_up = false;
            s_keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            s_held = false;
            mousePosition = Vector3.zero;
        }
    }
}
