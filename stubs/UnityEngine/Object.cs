// Stand-in for the Unity engine (Unity 4 API): objects, game objects, components, transforms and
// the messages the engine sends to scripts. Only the members that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int nextId = 1;
        internal int id = nextId++;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }

        public int GetInstanceID() { return id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return o is Object && this == (Object)o; }

        public override int GetHashCode() { return id; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t <= 0f) Engine.destroyQueue.Add(obj);
            else Engine.delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject g in Engine.AllSceneObjects())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is T) return (T)(Object)c;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            asset = Engine.buildingAsset;
            components.Add(new Transform { go = this });
            if (!asset) Engine.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform t = transform;
                for (; ; t = t.parentT)
                {
                    if (!t.go.active) return false;
                    if (t.parentT == null) break;
                }
                return !t.go.asset && !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.HierarchyActivationChanged(this, now);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component[] GetComponents(Type type)
        {
            List<Component> l = new List<Component>();
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) l.Add(c);
            return l.ToArray();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> l = new List<T>();
            Collect(transform, typeof(T), includeInactive, l);
            return l.ToArray();
        }

        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> l = new List<Component>();
            Collect(transform, type, includeInactive, l);
            return l.ToArray();
        }

        static void Collect<T>(Transform t, Type type, bool inactive, List<T> l)
        {
            if (!inactive && !t.go.activeInHierarchy && !t.go.asset) return;
            foreach (Component c in t.go.components)
                if (type.IsInstanceOfType(c) && !c.destroyed) l.Add((T)(object)c);
            foreach (Transform ch in t.children) Collect(ch, type, inactive, l);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName, value == null ? 0 : 1);
                if (m == null && value == null) m = Engine.FindMethod(c.GetType(), methodName, 1);
                if (m == null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new object[] { Engine.ConvertArg(value, ps[0].ParameterType) };
                Engine.Invoke(c, m, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject g in Engine.roots)
                    if (g.name == parts[0] && g.activeInHierarchy)
                    {
                        Transform t = g.transform.Find(parts[1]);
                        if (t != null && t.go.activeInHierarchy) return t.go;
                    }
                return null;
            }
            foreach (GameObject g in Engine.AllSceneObjects())
                if (g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject g in Engine.AllSceneObjects())
                if (g.tag == tag && g.activeInHierarchy) l.Add(g);
            return l.ToArray();
        }

        /// <summary>
        /// This stub only compares strings, so an undefined tag gives false, unlike Unity, which
        /// logs an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public Renderer renderer { get { return go.renderer; } }
        public Collider collider { get { return go.collider; } }
        public AudioSource audio { get { return go.audio; } }
        public Rigidbody rigidbody { get { return go.rigidbody; } }
        public Animation animation { get { return go.animation; } }
        public Camera camera { get { return go.camera; } }
        public ParticleSystem particleSystem { get { return go.particleSystem; } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }
        public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
        public bool CompareTag(string t) { return go.tag == t; }

        // Copies what Unity serialises into a clone; remap points references inside the copied tree at the copies.
        internal virtual void CopyTo(Component target, Func<object, object> remap)
        {
            for (Type t = GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    if (!f.IsPublic && f.DeclaringType.Assembly != typeof(Component).Assembly && !f.IsDefined(typeof(SerializeField), true)) continue;
                    f.SetValue(target, remap(f.GetValue(this)));
                }
        }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (go.activeInHierarchy && this is MonoBehaviour) Engine.EnabledChanged((MonoBehaviour)this, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal List<Engine.Routine> routines = new List<Engine.Routine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r = m.Invoke(this, value == null ? null : new[] { value });
            IEnumerator e = r as IEnumerator ?? (r as IEnumerable)?.GetEnumerator();
            return Engine.StartRoutine(this, e, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Engine.Routine r in routines) if (r.methodName == methodName) r.stopped = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Engine.Routine r in routines) if (r.root == routine) r.stopped = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Engine.Routine r in routines) r.stopped = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal Engine.Routine routine;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
