// Stand-in for Unity's UnityEngine.Input: keys pressed by the host for one frame, and the pointer position (headless engine stand-in).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly List<KeyCode> pressed = new List<KeyCode>();
        static readonly List<KeyCode> down = new List<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Host: the key is down for the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) { pressed.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetKey(KeyCode key) { return down.Contains(key); }

        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static string inputString
        {
            get
            {
                string s = string.Empty;
                foreach (KeyCode key in down)
                    if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) s += (char)('0' + (key - KeyCode.Alpha0));
                return s;
            }
        }

        internal static void BeginFrame()
        {
            down.Clear();
            down.AddRange(pressed);
            pressed.Clear();
        }

        internal static void EndFrame() { down.Clear(); }
    }
}
