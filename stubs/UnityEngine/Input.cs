// Stand-in for the Unity engine's Input (no engine on this machine): the pointer and keys the host
// presses; "down" and "up" last for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static bool s_down, s_held, s_up;
        static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>(), s_keysHeld = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return 0; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }

        public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_keysHeld.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }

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

        // The key goes down for the next frame and up the frame after.
        internal static void PressKey(KeyCode key)
        {
            s_keysDown.Add(key);
            s_keysHeld.Add(key);
        }

        internal static void EndFrame()
        {
            s_down = s_up = false;
            s_keysUp.Clear();
            s_keysUp.UnionWith(s_keysHeld);
            s_keysHeld.Clear();
            s_keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            s_keysUp.Clear();
            s_held = false;
            mousePosition = Vector3.zero;
        }
    }
}
