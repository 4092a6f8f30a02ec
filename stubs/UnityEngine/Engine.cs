// Stand-in for the Unity engine's player loop: scene loading, Awake/OnEnable/Start/Update/FixedUpdate/
// OnDisable/OnDestroy in Unity's order, coroutines, Instantiate and Destroy, on a fixed simulated frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> roots = new List<GameObject>();
        public static List<Component> all = new List<Component>();
        public static List<string> errors = new List<string>();
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int frameCount;
        // The device's hooks around each frame (the host feeds the touches here).
        public static Action beforeFrame, afterFrame;
        // Set while the host builds prefabs: objects made then are assets, outside the scene.
        public static bool buildingAsset;
        static bool loading;
        static int pendingLevel = -1;
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();
        static List<Routine> routines = new List<Routine>();
        static float fixedAccumulator;
        static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public class Routine
        {
            internal MonoBehaviour owner;
            internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
            internal IEnumerator root;
            internal string methodName;
            internal object wait;
            internal float until;
            internal bool stopped, done;
            internal int frame;
        }

        public static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject r in roots.ToArray())
                foreach (GameObject g in Walk(r.transform)) yield return g;
        }

        static IEnumerable<GameObject> Walk(Transform t)
        {
            yield return t.go;
            foreach (Transform c in t.children.ToArray())
                foreach (GameObject g in Walk(c)) yield return g;
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
            methods[key] = m;
            return m;
        }

        internal static object ConvertArg(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            try { return Convert.ChangeType(value, type); } catch { return value; }
        }

        // Calls a script method the way Unity does: an exception is logged and the frame goes on.
        internal static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(c, args);
                // Any message method that returns an IEnumerator is started as a coroutine here,
                // Awake and Update included, whereas Unity runs only some messages such as Start
                // as coroutines and reports an error for an Update that returns one.
                if (r is IEnumerator && c is MonoBehaviour) Engine.StartRoutine((MonoBehaviour)c, (IEnumerator)r, m.Name);
                return r;
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return null;
        }

        internal static void LogException(Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            errors.Add(text);
            Debug.LogError(text);
        }

        public static void Message(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m != null) Invoke(c, m, args.Length == 0 ? null : args);
        }

        // Builds scene `level` with the builder the host registered, then wakes its objects.
        public static void LoadLevel(int level)
        {
            foreach (GameObject g in roots.ToArray()) DestroyNow(g);
            roots.Clear();
            routines.Clear();
            all.RemoveAll(c => c.destroyed || !c.go.asset);
            Application.loadedLevel = level;
            loading = true;
            // A level with no registered builder throws KeyNotFoundException here, after the old
            // scene has already been torn down, while Unity logs an error for a level it cannot
            // find and keeps the current scene.
            try { scenes[level](); }
            finally { loading = false; }
            foreach (GameObject g in AllSceneObjects())
                if (g.activeInHierarchy) Wake(g);
        }

        internal static void RequestLevel(int level) { pendingLevel = level; }

        internal static void ComponentAdded(Component c)
        {
            all.Add(c);
            if (!loading && c is MonoBehaviour && c.go.activeInHierarchy) WakeOne((MonoBehaviour)c);
        }

        static void Wake(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed) WakeOne((MonoBehaviour)c);
        }

        static void WakeOne(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Message(b, "Awake"); }
            if (b.isEnabled && b.go.activeInHierarchy && !b.destroyed) Message(b, "OnEnable");
        }

        internal static void HierarchyActivationChanged(GameObject g, bool now)
        {
            if (loading || g.asset) return;
            Propagate(g.transform, now);
        }

        static void Propagate(Transform t, bool now)
        {
            if (!t.go.active) return;
            if (now) Wake(t.go);
            else
                foreach (Component c in t.go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || c.destroyed) continue;
                    foreach (Routine r in b.routines) r.stopped = true;
                    if (b.isEnabled && b.awoken) Message(b, "OnDisable");
                }
            foreach (Transform c in t.children.ToArray()) Propagate(c, now);
        }

        internal static void EnabledChanged(MonoBehaviour b, bool value)
        {
            if (loading) return;
            // Enabling a behaviour runs its Awake here if Awake has not run yet, even when its
            // object is inactive or is an asset, whereas Unity holds Awake back until the object
            // becomes active in a scene.
            if (value) WakeOne(b);
            else if (b.awoken) Message(b, "OnDisable");
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).go;
            Dictionary<object, object> map = new Dictionary<object, object>();
            bool asset = buildingAsset;
            buildingAsset = true;
            GameObject copy = CloneTree(src.transform, null, map);
            buildingAsset = asset;
            copy.name = src.name + "(Clone)";
            Func<object, object> remap = null;
            remap = v =>
            {
                object m;
                if (v is Object && map.TryGetValue(v, out m)) return m;
                if (v is Array)
                {
                    Array a = (Array)((Array)v).Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < a.Length; i++) a.SetValue(remap(a.GetValue(i)), i);
                    return a;
                }
                if (v is IList && v.GetType().IsGenericType)
                {
                    IList l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object o in (IList)v) l.Add(remap(o));
                    return l;
                }
                return v;
            };
            foreach (KeyValuePair<object, object> p in map)
                if (p.Key is Component) ((Component)p.Key).CopyTo((Component)p.Value, remap);
            if (position.HasValue) copy.transform.localPosition = position.Value;
            if (rotation.HasValue) copy.transform.localRotation = rotation.Value;
            foreach (GameObject g in Walk(copy.transform)) g.asset = asset;
            foreach (GameObject g in Walk(copy.transform)) all.AddRange(g.components);
            if (!asset)
            {
                roots.Add(copy);
                foreach (GameObject g in Walk(copy.transform))
                    if (g.activeInHierarchy) Wake(g);
            }
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(Transform t, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(t.go.name) { layer = t.go.layer, tag = t.go.tag, active = t.go.active };
            map[t.go] = g;
            map[t] = g.transform;
            foreach (Component c in t.go.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.go = g;
                g.components.Add(n);
                map[c] = n;
            }
            if (parent != null) { g.transform.parentT = parent; parent.children.Add(g.transform); }
            foreach (Transform c in t.children) CloneTree(c, g.transform, map);
            return g;
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            // An asset (a texture, a material) has no place in the scene: it is only gone.
            if (g == null && !(o is Component)) { o.destroyed = true; return; }
            if (g == null)
            {
                Component c = (Component)o;
                if (c is MonoBehaviour && c.go.activeInHierarchy && ((MonoBehaviour)c).isEnabled && ((MonoBehaviour)c).awoken)
                    Message(c, "OnDisable");
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Message(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
                return;
            }
            if (g.activeInHierarchy) Propagate(g.transform, false);
            foreach (GameObject d in Walk(g.transform))
            {
                foreach (Component c in d.components)
                {
                    if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Message(c, "OnDestroy");
                    c.destroyed = true;
                }
                d.destroyed = true;
            }
            if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
            roots.Remove(g);
        }

        public static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string name)
        {
            if (e == null) return null;
            Routine r = new Routine { owner = owner, root = e, methodName = name };
            r.stack.Push(e);
            owner.routines.Add(r);
            routines.Add(r);
            Step(r);
            return new Coroutine { routine = r };
        }

        static void Step(Routine r)
        {
            r.frame = frameCount;
            r.wait = null;
            while (!r.stopped)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); r.done = true; return; }
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { r.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
                r.wait = y;
                if (y is WaitForSeconds) r.until = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }

        static bool Ready(Routine r, string phase)
        {
            if (r.stopped || r.done || r.owner.destroyed) return false;
            object w = r.wait;
            if (w is WaitForFixedUpdate) return phase == "fixed";
            if (w is WaitForEndOfFrame) return phase == "end";
            if (phase != "update" || r.frame == frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= r.until;
            if (w is Coroutine) return ((Coroutine)w).routine.done || ((Coroutine)w).routine.stopped;
            if (w is WWW) return ((WWW)w).isDone;
            return true;
        }

        static void RunRoutines(string phase)
        {
            foreach (Routine r in routines.ToArray())
                if (Ready(r, phase)) Step(r);
            routines.RemoveAll(r => r.stopped || r.done || r.owner.destroyed);
        }

        static void Call(string message)
        {
            foreach (Component c in all.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.destroyed || !b.isEnabled || !b.go.activeInHierarchy) continue;
                if (message == "Update" && !b.started) continue;
                Message(b, message);
            }
        }

        // One frame of the player loop.
        public static void Frame()
        {
            frameCount++;
            Time.Advance();
            if (beforeFrame != null) beforeFrame();
            foreach (Component c in all.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.started && b.awoken && b.isEnabled && !b.destroyed && b.go.activeInHierarchy)
                {
                    b.started = true;
                    Message(b, "Start");
                }
            }
            fixedAccumulator += Time.deltaTime;
            // The catch-up loop has no cap like Unity's Time.maximumDeltaTime, so a long frame
            // runs as many fixed steps as fit into the accumulated time.
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Call("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                RunRoutines("fixed");
            }
            Call("Update");
            RunRoutines("update");
            Call("LateUpdate");
            foreach (Component c in all.ToArray())
                if (c is ISimulated && !c.destroyed && c.go.activeInHierarchy) ((ISimulated)c).Simulate();
            RunRoutines("end");
            foreach (KeyValuePair<float, Object> p in delayedDestroy.ToArray())
                if (p.Key <= Time.time) { destroyQueue.Add(p.Value); delayedDestroy.Remove(p); }
            // Destruction queued during the frame happens only here, after the end-of-frame
            // coroutines, while Unity finishes destroying objects after the Update loop and before
            // rendering, ahead of WaitForEndOfFrame.
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            all.RemoveAll(c => c.destroyed);
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadLevel(level);
            }
            if (afterFrame != null) afterFrame();
        }

        public static void Run(float seconds)
        {
            float end = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < end - 1e-4f) Frame();
        }
    }

    // Engine parts that advance by themselves each frame (particles, animations, tweens' clocks).
    internal interface ISimulated
    {
        void Simulate();
    }
}
