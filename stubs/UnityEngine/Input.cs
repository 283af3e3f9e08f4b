// Stand-in for Unity's engine (UnityEngine): the gamepad's and keyboard's input, fed frame by frame by the start.
// Button and axis reads are internal: the CrossPlatformInputManager replacement makes them for src/.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { A = 97 }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static string typed = "";
        internal static float[] click;

        // What the next frame holds: button and key names, axis values, text typed ("\b" a backspace)
        // and a click at a GUI point (null for none).
        public static void Feed(IEnumerable<string> names, Dictionary<string, float> axisValues, string text, float[] clickAt)
        {
            before = held;
            held = new HashSet<string>(names);
            axes = axisValues;
            typed = text;
            click = clickAt;
        }

        internal static void Clear() { Feed(new string[0], new Dictionary<string, float>(), "", null); before.Clear(); }

        internal static string Type(string text, bool replace)
        {
            foreach (char c in typed)
            {
                if (replace) text = "";
                replace = false;
                text = c == '\b' ? text.Substring(0, System.Math.Max(0, text.Length - 1)) : text + c;
            }
            return text;
        }

        public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
        internal static bool GetButtonDown(string name) { return held.Contains(name) && !before.Contains(name); }
        internal static bool GetButtonUp(string name) { return !held.Contains(name) && before.Contains(name); }

        internal static float GetAxis(string name)
        {
            float v;
            return axes.TryGetValue(name, out v) ? v : 0f;
        }
    }
}
