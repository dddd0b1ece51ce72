// Stand-in for Unity's player loop: the world's objects, scene loading, Awake/Start/Update/
// FixedUpdate, coroutines, Invoke, Destroy and Instantiate. Not part of Unity's API; the console
// host drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A value that Instantiate must copy with its references pointed into the copy.</summary>
    internal interface IRemap { object Remap(Func<object, object> remap); }

    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator body; public double wakeAt; public int frame; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static bool building;
        static int? pendingScene;
        static double fixedClock;

        /// <summary>Scene builders by build index, registered by the host.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static int SceneIndex { get; private set; } = -1;
        public static bool QuitRequested { get; internal set; }
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Runs once a frame after coroutines; the Photon stand-in dispatches its callbacks here.</summary>
        public static event Action FrameEnd;
        public static Action<string> Print = Console.WriteLine;

        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed).ToList();

        internal static void Register(GameObject g) { objects.Add(g); g.inWorld = true; }

        /// <summary>Takes a built object out of the world: it keeps its fields and runs only when instantiated.</summary>
        public static GameObject MakePrefab(GameObject root)
        {
            foreach (var t in root.transform.Tree()) { objects.Remove(t.gameObject); t.gameObject.inWorld = false; }
            return root;
        }

        /// <summary>Clears the world and every queue, as a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) Kill(g);
            routines.Clear(); invokes.Clear(); destroys.Clear(); Errors.Clear();
            pendingScene = null; SceneIndex = -1; QuitRequested = false; fixedClock = 0;
            Time.Reset(); Input.Reset(); Cursor.lockState = CursorLockMode.None;
            FrameEnd = null;
        }

        public static void LoadScene(int index) => pendingScene = index;

        static void DoLoad(int index)
        {
            foreach (var g in objects.ToList())
                if (!g.transform.root.gameObject.keep) Kill(g);
            if (!Scenes.TryGetValue(index, out var build)) throw new ArgumentException("no scene " + index);
            SceneIndex = index;
            var before = objects.Count;
            building = true;
            try { build(); } finally { building = false; }
            Print($"[scene {index} loaded]");
            foreach (var g in objects.Skip(before).ToList()) Wake(g);
        }

        /// <summary>Loads a scene now (the host's start); inside a frame LoadScene waits for the frame's end.</summary>
        public static void LoadSceneNow(int index) => DoLoad(index);

        internal static void WakeTree(GameObject g)
        {
            if (building || !g.inWorld) return;
            foreach (var t in g.transform.Tree().ToList()) Wake(t.gameObject);
        }

        static void Wake(GameObject g)
        {
            if (g.destroyed || !g.activeInHierarchy) return;
            // Unity sends OnEnable right after each Awake of an enabled script; Wake sends Awake
            // alone.
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.awoken && !b.destroyed) { b.awoken = true; Call(b, "Awake"); }
        }

        internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation, Action<GameObject> beforeWake)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(original, null, map);
            foreach (var pair in map)
                if (pair.Key is Component src && !(src is Transform))
                    foreach (var f in Fields(src.GetType())) f.SetValue(pair.Value, Remap(f.GetValue(src), map));
            copy.name = original.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            beforeWake?.Invoke(copy);
            WakeTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) g.SetActive(false);
            map[src] = g; map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            g.transform.SetParent(parent);
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children.ToList()) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) n.Add(Remap(e, map));
                return n;
            }
            // Any other value, such as a List<int> or a plain class instance, is shared between
            // original and copy; Unity's Instantiate gives the copy its own copy of such
            // serialized data.
            return v is IRemap r ? r.Remap(o => Remap(o, map)) : v;
        }

        /// <summary>The fields a component keeps as data (what the Inspector would show and Instantiate copies).</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out var found)) return found;
            var list = new List<FieldInfo>();
            // Unlike Unity, which copies only public and [SerializeField] fields on Instantiate,
            // this keeps private fields too, so a clone inherits runtime state that Unity would
            // leave at the field initializers.
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsNotSerialized && !f.IsInitOnly));
            return fields[type] = list.ToArray();
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) destroys.Add((obj, Time.now + t));
        }

        static void Kill(Object o)
        {
            // Unity sends OnDisable and OnDestroy to scripts it destroys; Kill only marks them and
            // drops them from the world.
            if (o is GameObject g)
            {
                foreach (var t in g.transform.Tree().ToList())
                {
                    t.gameObject.destroyed = true;
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                g.transform.SetParent(null);
            }
            else if (o is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            if (Step(r)) routines.Add(r);
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Report(r.owner, "coroutine", e); return false; }
            if (!more) return false;
            // Unity also waits on yielded coroutines, WaitForEndOfFrame, WaitForFixedUpdate and
            // WaitUntil; here every value but WaitForSeconds resumes on the next frame.
            r.wakeAt = r.body.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
            r.frame = Time.frameCount;
            return true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, Time.now + time));

        /// <summary>Calls a message method (Awake, Update, OnTriggerEnter, …) if the script has one.</summary>
        public static void Call(MonoBehaviour b, string name, params object[] args)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Report(b, name, e.InnerException); }
        }

        internal static void Report(MonoBehaviour b, string where, Exception e)
        {
            var text = $"{e.GetType().Name} in {b.GetType().Name}.{where} ({b.gameObject?.name}): {e.Message}";
            Errors.Add(text);
            Print(text);
        }

        /// <summary>Sends a physics message to every script on the object, enabled or not, as Unity does.</summary>
        internal static void Send(GameObject g, string name, object arg)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                if (!b.destroyed && b.awoken) Call(b, name, arg);
        }

        static List<MonoBehaviour> Running() => objects.Where(g => g.activeInHierarchy).ToList()
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>One frame of dt unscaled seconds.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            Input.BeginFrame();
            Time.Advance(dt);
            // What a Start instantiates or shows starts in the same frame, as the scene's own objects do.
            for (var fresh = Running(); fresh.Count > 0; fresh = Running().Where(b => !b.started && Runs(b)).ToList())
                foreach (var b in fresh)
                    if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }

            fixedClock += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            // Unity stops catching up after Time.maximumDeltaTime of game time in one frame; here
            // a long frame runs every fixed step it owes.
            while (fixedClock >= Time.fixedDeltaTime && Time.timeScale > 0)
            {
                fixedClock -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var b in Running()) if (b.started && Runs(b)) Call(b, "FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;

            // Unity follows Update with LateUpdate; no script here gets LateUpdate.
            foreach (var b in Running()) if (b.started && Runs(b)) Call(b, "Update");
            foreach (var c in objects.Where(g => g.activeInHierarchy).ToList().SelectMany(g => g.components.ToList()))
                if (!c.destroyed) c.EngineFrame(Time.deltaTime);

            foreach (var r in routines.ToList())
            {
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
                if (r.frame == Time.frameCount || Time.now < r.wakeAt) continue;
                if (!Step(r)) routines.Remove(r);
            }
            foreach (var i in invokes.ToList())
                if (Time.now >= i.at)
                {
                    invokes.Remove(i);
                    if (!i.owner.destroyed) Call(i.owner, i.method);
                }
            FrameEnd?.Invoke();
            foreach (var d in destroys.ToList())
                if (Time.now >= d.at) { destroys.Remove(d); Kill(d.obj); }
            if (pendingScene is int next) { pendingScene = null; DoLoad(next); }
        }
    }
}
