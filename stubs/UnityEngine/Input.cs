// Stand-in for UnityEngine.Input and KeyCode (Unity engine, not available here): mouse position and
// buttons, keys, fed by the host (Host.MouseDown/MouseMove/MouseUp/KeyDown). Each host input event is
// seen by the scripts one frame after the other, so press/drag/release take one frame each.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279,
        LeftShift = 304, RightShift = 303, LeftControl = 306, RightControl = 305, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        internal enum Kind { Down, Move, Up, Key }
        internal struct Event { public Kind kind; public float x, y; public KeyCode key; }

        static readonly List<Event> queue = new List<Event>();
        static Vector3 mouse;
        static bool held, down, up;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return mouse; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key) || (key == KeyCode.Mouse0 && up); }

        public static void ResetInputAxes()
        {
            down = false;
            up = false;
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void Enqueue(Event e) { lock (queue) queue.Add(e); }

        internal static void BeginFrame()
        {
            down = false;
            up = false;
            keysDown.Clear();
            keysUp.Clear();
            foreach (KeyCode k in keysHeld) keysUp.Add(k);
            keysHeld.Clear();
            Event e;
            lock (queue)
            {
                if (queue.Count == 0) return;
                e = queue[0];
                queue.RemoveAt(0);
            }
            switch (e.kind)
            {
                case Kind.Move:
                    mouse = new Vector3(e.x, e.y, 0f);
                    break;
                case Kind.Down:
                    mouse = new Vector3(e.x, e.y, 0f);
                    if (!held) { held = true; down = true; }
                    break;
                case Kind.Up:
                    mouse = new Vector3(e.x, e.y, 0f);
                    if (held) { held = false; up = true; }
                    break;
                case Kind.Key:
                    keysDown.Add(e.key);
                    keysHeld.Add(e.key);
                    break;
            }
        }

        internal static void EndFrame() { }

        internal static void Reset()
        {
            lock (queue) queue.Clear();
            mouse = Vector3.zero;
            held = down = up = false;
            keysDown.Clear();
            keysHeld.Clear();
            keysUp.Clear();
        }
    }
}
