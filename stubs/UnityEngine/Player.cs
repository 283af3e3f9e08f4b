// Stand-in for the Unity player: it holds the scene, runs its frames and prints, one line each, what a
// player would see and hear, with the game time and the object's name. Not part of Unity's API: the start
// (example/) calls Boot, Frame and Prefab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
        internal static readonly List<string> drawn = new List<string>();
        internal static int frame;
        internal static float time;
        internal static bool loading;
        static bool building;
        static Action scene0;
        static TextWriter output;

        // Starts the player afresh, as a new run of the program: empty player prefs and input, frame 0, scene 0 built.
        public static void Boot(Action buildScene0, TextWriter writer)
        {
            scene0 = buildScene0;
            output = writer;
            frame = 0;
            time = 0f;
            Random.source = new System.Random(1);
            PlayerPrefsX.arrays.Clear();
            Input.Clear();
            Build();
        }

        static void Build()
        {
            objects.Clear();
            destroys.Clear();
            InputField.focused = null;
            building = true;
            scene0();
            building = false;
        }

        // Takes an object out of the scene, to serve as a prefab for Instantiate.
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            return go;
        }

        internal static void Print(Object who, string what)
        {
            if (!building) output.WriteLine(time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + (who == null ? "SceneManager" : who.name) + ": " + what);
        }

        static void Call(Component c, string method)
        {
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
        }

        static MonoBehaviour[] Behaviours()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        // One frame of Time.deltaTime: Start where not yet called, then Update and OnGUI, then what Destroy
        // and LoadScene asked for.
        public static void Frame()
        {
            if (InputField.focused != null) InputField.focused.Type();
            foreach (var c in Behaviours().Where(b => !b.started))
            {
                c.started = true;
                Call(c, "Start");
            }
            foreach (var c in Behaviours()) Call(c, "Update");
            foreach (var c in Behaviours().Where(b => b.GetType().GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) != null))
            {
                drawn.Clear();
                Call(c, "OnGUI");
                c.gameObject.Show("GUI", string.Join(" | ", drawn));
            }
            foreach (var d in destroys.Where(d => d.Item2 <= time + 0.001f).ToArray())
            {
                destroys.Remove(d);
                var go = d.Item1 as GameObject;
                if (go != null) objects.RemoveAll(o => o == go || o.transform.parent != null && o.transform.parent.gameObject == go);
                else ((Component)d.Item1).gameObject.components.Remove((Component)d.Item1);
                Print(d.Item1, "destroyed");
            }
            if (loading)
            {
                Print(null, "load scene 0");
                loading = false;
                Build();
            }
            frame++;
            time = frame * Time.deltaTime;
        }
    }
}
