// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement), which can't be had here.
// Own code, written from the game's calls: objects and components with Unity's lifecycle (Awake,
// OnEnable, OnDisable, Start, Update), Instantiate, Invoke, coroutines, frames and time, PlayerPrefs
// kept in a file, and scene loading. EngineLoop is the host's side: the example runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this class converts to false once destroyed but does not overload ==, so a
    /// destroyed object still compares unequal to null here.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // False once destroyed, as Unity's objects are.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        // Copies the whole hierarchy, activeSelf as it is; fields that referred inside the original
        // point at the copy. An active copy wakes at once.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Unlike Unity, which names the copy with a (Clone) suffix, the copy keeps the
            // original's name. Each component is also made new by its default constructor and gets
            // only its public instance fields copied, including ones Unity would not serialize.
            GameObject copy = Copy(original as GameObject ?? (original as Component).gameObject, map);
            foreach (var pair in map)
                if (pair.Key is Component)
                    foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.transform.parent = parent;
            return (T)map[original];
        }

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { active = g.activeSelf };
            map[g] = copy;
            map[g.transform] = copy.transform;
            foreach (Component c in g.components.Where(c => !(c is Transform)))
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in g.transform.children)
                Copy(child.gameObject, map).transform.SetParentRaw(copy.transform);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object c) ? c : o;
            Type t = value == null ? null : value.GetType();
            Type e = t == null ? null : t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
            if (e == null || !typeof(Object).IsAssignableFrom(e) || !(value is IList from))
                return value;
            IList to = t.IsArray ? Array.CreateInstance(e, from.Count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < from.Count; i++)
            {
                if (t.IsArray) to[i] = Remap(from[i], map);
                else to.Add(Remap(from[i], map));
            }
            return to;
        }

        // At the end of the frame.
        public static void Destroy(Object o) { EngineLoop.doomed.Add(o); }

        /// <summary>
        /// Unlike Unity, no OnDestroy is sent. A destroyed GameObject's behaviours get only
        /// OnDisable, through Refresh. A destroyed component is only marked: it gets no OnDisable
        /// and stays in its GameObject's list, so GetComponent can still return it.
        /// </summary>
        public static void DestroyImmediate(Object o)
        {
            if (o is GameObject g && !g.destroyed)
            {
                List<GameObject> tree = g.Tree();
                g.destroyed = true;
                EngineLoop.Refresh(g);
                foreach (GameObject x in tree)
                {
                    x.destroyed = true;
                    x.components.ForEach(c => c.destroyed = true);
                }
                g.transform.SetParentRaw(null);
                EngineLoop.roots.Remove(g);
            }
            o.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object o) { EngineLoop.kept.Add(o as GameObject ?? (o as Component).gameObject); }

        public static T FindObjectOfType<T>() where T : Object
        {
            return EngineLoop.all.OfType<T>().FirstOrDefault(c => !c.destroyed && (c as Component).gameObject.activeInHierarchy);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            EngineLoop.roots.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            EngineLoop.Refresh(this);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        /// <summary>
        /// Unlike Unity's GetComponentInChildren, which skips inactive GameObjects, this searches
        /// the whole tree whether active or not.
        /// </summary>
        public T GetComponentInChildren<T>() { return Tree().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            EngineLoop.Refresh(this);
            return c;
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            EngineLoop.all.Add(c);
            return c;
        }

        internal List<GameObject> Tree()
        {
            var tree = new List<GameObject> { this };
            foreach (Transform child in transform.children) tree.AddRange(child.gameObject.Tree());
            return tree;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParentRaw(value); EngineLoop.Refresh(gameObject); }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Unlike Unity's Find, the name is matched only against direct children and is not read as
        /// a slash-separated path.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

        internal void SetParentRaw(Transform p)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            else EngineLoop.roots.Remove(gameObject);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else EngineLoop.roots.Add(gameObject);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, on, started;

        public bool enabled { get { return isEnabled; } set { isEnabled = value; Sync(); } }

        // Awake once when first active in the hierarchy; OnEnable and OnDisable on every change.
        internal void Sync()
        {
            if (destroyed) return;
            if (gameObject.activeInHierarchy && !awoken)
            {
                awoken = true;
                EngineLoop.Send(this, "Awake");
            }
            bool now = isEnabled && gameObject.activeInHierarchy;
            if (!gameObject.activeInHierarchy)
                EngineLoop.timers.RemoveAll(t => t.owner == this && t.routine != null);
            if (now == on) return;
            on = now;
            EngineLoop.Send(this, now ? "OnEnable" : "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time)
        {
            EngineLoop.timers.Add(new EngineLoop.Timer { owner = this, method = methodName, frame = EngineLoop.frame, at = Time.time + time });
        }

        public void CancelInvoke() { EngineLoop.timers.RemoveAll(t => t.owner == this && t.method != null); }

        // Runs to its first yield now; `yield return null` or 0 waits a frame, WaitForSeconds its time.
        public void StartCoroutine(IEnumerator routine)
        {
            var timer = new EngineLoop.Timer { owner = this, routine = routine };
            EngineLoop.timers.Add(timer);
            EngineLoop.Step(timer);
        }

        public void StopAllCoroutines() { EngineLoop.timers.RemoveAll(t => t.owner == this && t.routine != null); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The host's side: frames, roots, and what waits for the frame's end.
    public static class EngineLoop
    {
        internal class Timer
        {
            internal Behaviour owner;
            internal string method;
            internal IEnumerator routine;
            internal int frame;
            internal float at;
        }

        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> all = new List<Component>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static string sceneToLoad;
        internal static LoadSceneMode sceneMode;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static int frame { get; private set; }

        // One frame of 1/30 s: Start, Update, coroutines and Invokes, then destroys and scene loads.
        public static void RunFrame()
        {
            frame++;
            Microphone.Advance();
            List<Behaviour> live = all.OfType<Behaviour>().Where(b => !b.destroyed).ToList();
            foreach (Behaviour b in live)
                if (b.on && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (Behaviour b in live)
                if (b.on && !b.destroyed) Send(b, "Update");
            foreach (Timer t in timers.ToList())
            {
                if (!timers.Contains(t) || frame <= t.frame || Time.time < t.at - 0.0001f) continue;
                if (t.owner.destroyed) timers.Remove(t);
                else if (t.routine != null) Step(t);
                else
                {
                    timers.Remove(t);
                    Send(t.owner, t.method);
                }
            }
            doomed.ForEach(Object.DestroyImmediate);
            doomed.Clear();
            all.RemoveAll(c => c.destroyed);
            if (sceneToLoad != null)
            {
                string scene = sceneToLoad;
                sceneToLoad = null;
                if (sceneMode == LoadSceneMode.Single)
                    foreach (GameObject g in roots.Where(g => !kept.Contains(g)).ToList()) Object.DestroyImmediate(g);
                SceneManager.builders[scene]();
            }
        }

        internal static void Refresh(GameObject root)
        {
            foreach (GameObject g in root.Tree())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) b.Sync();
        }

        internal static void Step(Timer t)
        {
            bool more;
            try { more = t.routine.MoveNext(); }
            catch (Exception e) { Log(e); more = false; }
            if (!more)
            {
                timers.Remove(t);
                return;
            }
            t.frame = frame;
            t.at = Time.time + (t.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        // Calls a script's method by name, as Unity's messages do; an exception is logged.
        internal static void Send(Object target, string method)
        {
            string key = target.GetType().FullName + "." + method;
            if (!methods.TryGetValue(key, out MethodInfo m))
                methods[key] = m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { m?.Invoke(target, null); }
            catch (TargetInvocationException e) { Log(e.InnerException); }
        }

        public static void Log(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace?.Split('\n')[0]);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Time
    {
        /// <summary>
        /// Unlike Unity, where frame times vary, every frame here lasts exactly 1/30 s, so time is
        /// the frame count divided by 30.
        /// </summary>
        public static float time { get { return EngineLoop.frame / 30f; } }
        public static float deltaTime { get { return 1 / 30f; } }
        public static float unscaledDeltaTime { get { return 1 / 30f; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string identifier = "com.example.dressup";

        public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }
    }

    // Kept in the file that PLAYERPREFS_FILE names (else playerprefs.txt), written through on each set.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = Load();

        static string FilePath() { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }

        static Dictionary<string, object> Load()
        {
            var d = new Dictionary<string, object>();
            if (File.Exists(FilePath()))
                foreach (string[] p in File.ReadAllLines(FilePath()).Select(l => l.Split('\t', 3)))
                    d[p[0]] = p[1] == "int" ? int.Parse(p[2]) : p[2];
            return d;
        }

        static void Set(string key, object value)
        {
            prefs[key] = value;
            File.WriteAllLines(FilePath(), prefs.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue) { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static void DeleteAll()
        {
            prefs.Clear();
            File.Delete(FilePath());
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }

    // A blank placeholder with a name.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Only prints the call; unlike Unity's Animator, it changes no state.
        /// </summary>
        public void SetTrigger(string trigger) { Console.WriteLine("[anim] " + name + ": " + trigger); }
        public void SetBool(string flag, bool value) { Console.WriteLine("[anim] " + name + ": " + flag + " " + value); }
    }

    public class ParticleSystem : Component
    {
        public void Play() { Console.WriteLine("[fx] " + name + " plays"); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        // The host registers how each scene is built; the load happens at the frame's end.
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>
        /// Unlike Unity, which returns an AsyncOperation, this returns nothing.
        /// </summary>
        public static void LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            EngineLoop.sceneToLoad = sceneName;
            EngineLoop.sceneMode = mode;
        }
    }
}
