// Stand-in for Unity's engine (UnityEngine): the objects of a scene, their components and transforms.
// Only the members that src/ and example/ call; Player.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string ownName;
        internal Dictionary<string, string> shown = new Dictionary<string, string>();

        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.name : ownName; }
            set { ownName = value; }
        }

        // Prints "what value" once the value differs from the one shown before under that key.
        internal void Show(string what, string value)
        {
            string last;
            shown.TryGetValue(what, out last);
            if (last == value || (last == null && value == "")) return;
            shown[what] = value;
            Player.Print(this, what + " " + (value == "" ? "(none)" : value));
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var prefab = (GameObject)original;
            var copy = new GameObject(prefab.name + "(Clone)");
            copy.transform.Place(position, rotation);
            foreach (Component c in prefab.components)
            {
                // Components are copied field by field, so list and array fields are shared
                // between prefab and clone, and child objects are not copied. Unity gives the
                // clone its own copies of serialized fields and of the children.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.started = false;
                clone.shown = new Dictionary<string, string>();
                copy.components.Add(clone);
            }
            Player.Print(copy, "instantiated at " + position);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Player.destroys.Add(Tuple.Create(obj, Player.time + t));
        }

        public static Object FindObjectOfType(Type type)
        {
            return Player.objects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;

        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class MonoBehaviour : Component { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        internal Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // The transform is not put in the components list, so GetComponent<Transform>() gives
            // null here, unlike Unity, which returns the transform.
            transform = new Transform { gameObject = this };
            Player.objects.Add(this);
            foreach (Type t in types) AddComponent(t);
        }

        internal bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        // As Unity does, adds what [RequireComponent] names first and gives null public lists and arrays empty ones.
        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (components.All(c => !r.type.IsInstanceOfType(c))) AddComponent(r.type);
            var added = (Component)Activator.CreateInstance(type, true);
            added.gameObject = this;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.GetValue(added) == null && typeof(IList).IsAssignableFrom(f.FieldType))
                    f.SetValue(added, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0)
                                                          : Activator.CreateInstance(f.FieldType));
            components.Add(added);
            return added;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            return GetComponents<T>().Concat(transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()))
                .FirstOrDefault(c => c != null);
        }

        public void SetActive(bool value)
        {
            active = value;
            Show("active", value.ToString());
        }

        public static GameObject Find(string name)
        {
            return Player.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }
    }

    public class Transform : Component
    {
        Vector3 at;
        Quaternion turn = Quaternion.identity;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Position is stored per transform and ignores the parent, so moving a parent leaves its
        /// children where they are. In Unity, position is in world space and follows the parent.
        /// </summary>
        public Vector3 position
        {
            get { return at; }
            set { at = value; Show("position", value.ToString()); }
        }

        public Quaternion rotation
        {
            get { return turn; }
            set { turn = value; Show("rotation", value.ToString()); }
        }

        public Transform parent
        {
            get { return up; }
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        internal void Place(Vector3 position, Quaternion rotation) { at = position; turn = rotation; }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position + position * -1); }
    }
}
