// Stand-in for the Unity player loop (UnityEngine): the lifecycle messages by name (Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), SendMessage, coroutines,
// Invoke, Destroy, Instantiate with reference remapping, DontDestroyOnLoad and scenes built by the
// host. Engine is the host's side: it registers the scenes, steps the loop at a fixed simulated
// step and prints the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A scene: its objects are live (they get messages) once loaded.</summary>
    public class SceneData
    {
        public string Name;
        public int BuildIndex;
        internal bool live;

        public SceneManagement.Scene Handle => new SceneManagement.Scene(this);
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal Coroutine parent;
        internal object waitingFor;
        internal float resumeAt;
        internal bool done;
    }

    public static class Engine
    {
        public const float FrameStep = 1f / 60f;

        static long ids;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly List<SceneData> loaded = new List<SceneData>();
        static readonly List<(string name, bool additive)> loadRequests = new List<(string, bool)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static SceneData building, active, dontDestroy;
        static bool quitting;

        /// <summary>Where log lines go; the start prints them.</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>Everything the log printed since the last Reset, one entry a line.</summary>
        public static readonly List<string> Lines = new List<string>();

        internal static long NextId() => ++ids;

        public static void Log(string message)
        {
            var line = string.Format("[{0,7:F2}] {1}", Time.time, message);
            Lines.Add(line);
            Output?.Invoke(line);
        }

        // ---- host side ----

        /// <summary>Registers a scene the game can load by name or build index.</summary>
        public static void RegisterScene(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);

        /// <summary>Drops every object and scene and starts the clocks again; data go under dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            objects.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            loaded.Clear();
            loadRequests.Clear();
            Lines.Clear();
            building = active = null;
            dontDestroy = new SceneData { Name = "DontDestroyOnLoad", BuildIndex = -1, live = true };
            quitting = false;
            Time.Reset();
            Input.Reset();
            Application.Reset(dataPath);
            PlayerPrefs.Reset();
            Physics.Reset();
        }

        /// <summary>Loads a scene at once, as the player does with scene 0 at start.</summary>
        public static void LoadScene(string name, bool additive = false)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            var (index, build) = scenes[name];
            if (!additive)
            {
                foreach (var g in objects.Where(g => g.transform.parent == null && g.sceneData != null && g.sceneData != dontDestroy).ToList())
                {
                    DestroyNow(g);
                }
                foreach (var scene in loaded) scene.live = false;
                loaded.Clear();
            }
            var data = new SceneData { Name = name, BuildIndex = index };
            loaded.Add(data);
            if (!additive) active = data;
            building = data;
            try { build(); }
            finally { building = null; }
            data.live = true;
            foreach (var g in objects.Where(g => g.transform.parent == null && g.sceneData == data).ToList()) Refresh(g);
        }

        public static string SceneName(int buildIndex) => scenes.FirstOrDefault(s => s.Value.index == buildIndex).Key;

        internal static void RequestLoad(string name, bool additive)
        {
            if (name == null || !scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            loadRequests.Add((name, additive));
        }

        internal static SceneData ActiveScene => active;

        /// <summary>Keeps an object out of every scene, as a prefab: it gets no messages until cloned.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            var g = obj as GameObject ?? ((Component)(object)obj).gameObject;
            g.transform.root.gameObject.sceneData = null;
            return obj;
        }

        /// <summary>An object by its path of names from a scene root, inactive ones included.</summary>
        public static GameObject FindPath(string path)
        {
            var parts = path.Split(new[] { '/' }, 2);
            foreach (var root in LiveObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
            {
                if (parts.Length == 1) return root;
                var t = root.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>The components of that type on live objects, inactive ones included.</summary>
        public static IEnumerable<T> LiveObjectsWith<T>() => LiveObjects().SelectMany(g => g.GetComponents<T>());

        /// <summary>The loaded scenes, and the objects kept across loads as one more scene.</summary>
        public static IEnumerable<SceneManagement.Scene> LoadedSceneList() =>
            new[] { dontDestroy }.Where(d => LiveObjects().Any(g => g.sceneData == d)).Concat(loaded).Select(s => s.Handle).ToList();

        public static string PathOf(GameObject g) =>
            g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

        public static bool QuitRequested => quitting;

        internal static void RequestQuit() => quitting = true;

        /// <summary>One frame of the player loop; input (a tap, typed text) reaches the game after the Update calls.</summary>
        public static void Step(Action input = null)
        {
            Time.BeginFrame(FrameStep);
            Input.BeginFrame();
            RunStarts();
            while (Time.NextFixed())
            {
                Time.BeginFixed();
                Broadcast("FixedUpdate");
                Physics.Step();
                Time.EndFixed();
            }
            Broadcast("Update");
            input?.Invoke();
            RunInvokes();
            RunCoroutines();
            Broadcast("LateUpdate");
            Broadcast("OnGUI");
            Input.EndFrame();
            foreach (var (obj, at) in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove((obj, at));
                DestroyNow(obj);
            }
            var requests = loadRequests.ToList();
            loadRequests.Clear();
            foreach (var (name, additive) in requests) LoadScene(name, additive);
        }

        /// <summary>Runs the loop for that much unscaled time.</summary>
        public static void Run(float seconds)
        {
            var frames = (int)Math.Round(seconds / FrameStep);
            for (var i = 0; i < frames && !quitting; i++) Step();
        }

        // ---- objects ----

        internal static void Register(GameObject g)
        {
            g.sceneData = building ?? active;
            objects.Add(g);
        }

        internal static SceneData SceneOf(GameObject g) => g.transform.root.gameObject.sceneData;

        internal static bool IsLive(GameObject g) => !g.destroyed && SceneOf(g)?.live == true;

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(IsLive).ToList();

        internal static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (var child in g.transform.children.ToList())
            {
                foreach (var d in Subtree(child.gameObject)) yield return d;
            }
        }

        internal static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var g = FindPath(name.TrimStart('/'));
                return g != null && g.activeInHierarchy ? g : null;
            }
            return LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal static void Reparented(GameObject g, SceneData oldScene)
        {
            if (g.transform.parent == null) g.sceneData = oldScene;
            Refresh(g);
        }

        internal static void Added(Component c)
        {
            if (c is Behaviour) Refresh(c.gameObject);
            Physics.Added(c);
        }

        /// <summary>Brings every behaviour in the subtree in line with its object's state.</summary>
        internal static void Refresh(GameObject root)
        {
            foreach (var g in Subtree(root).ToList())
            {
                foreach (var b in g.components.OfType<Behaviour>().ToList()) Sync(b);
            }
        }

        static void Sync(Behaviour b)
        {
            if (b.destroyed) return;
            var g = b.gameObject;
            if (IsLive(g) && g.activeInHierarchy)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (b.destroyed || !g.activeInHierarchy) return;
                if (b.enabled && !b.onEnabled)
                {
                    b.onEnabled = true;
                    if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
                    Call(b, "OnEnable");
                }
                else if (!b.enabled && b.onEnabled)
                {
                    b.onEnabled = false;
                    Call(b, "OnDisable");
                }
            }
            else
            {
                if (b.onEnabled)
                {
                    b.onEnabled = false;
                    Call(b, "OnDisable");
                }
                if (b is MonoBehaviour m) StopCoroutines(m, c => true);
                pendingStart.Remove(b);
            }
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var b = pendingStart[0];
                pendingStart.RemoveAt(0);
                if (b.destroyed || b.started || !b.enabled || !b.gameObject.activeInHierarchy || !IsLive(b.gameObject) || Doomed(b)) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine && b is MonoBehaviour m) StartCoroutine(m, routine, "Start");
            }
        }

        /// <summary>A behaviour whose object (or itself) is queued to go this frame gets no more frame messages.</summary>
        static bool Doomed(Behaviour b) =>
            destroyQueue.Any(d => d.at <= Time.time && (d.obj == (object)b || d.obj is GameObject g && Subtree(g).Contains(b.gameObject)));

        static void Broadcast(string message)
        {
            foreach (var g in LiveObjects())
            {
                foreach (var b in g.components.OfType<Behaviour>().ToList())
                {
                    if (b.onEnabled && b.started && !b.destroyed && g.activeInHierarchy && !Doomed(b))
                    {
                        Call(b, message);
                    }
                }
            }
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name) => Methods(type, name).FirstOrDefault();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
                }
                methods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        internal static object Call(object target, string name)
        {
            var m = Methods(target.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m == null ? null : Invoke(target, m, new object[0]);
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Calls the named method with or without the argument; true if anything received it.</summary>
        internal static bool Deliver(object target, string name, object value, bool hasValue)
        {
            var all = Methods(target.GetType(), name);
            var m = all.FirstOrDefault(x => hasValue && x.GetParameters().Length == 1 &&
                                            (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                    ?? all.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return false;
            Invoke(target, m, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
            return true;
        }

        internal static void SendMessage(GameObject g, string name, object value, bool hasValue, bool require)
        {
            var received = false;
            foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (!c.destroyed) received |= Deliver(c, name, value, hasValue);
            }
            if (!received && require) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy || !IsLive(owner.gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                Finish(c);
                return;
            }
            var current = c.routine.Current;
            c.waitingFor = current;
            switch (current)
            {
                case WaitForSeconds w:
                    c.resumeAt = Time.time + w.seconds;
                    break;
                case IEnumerator nested:
                    var inner = StartCoroutine(c.owner, nested, null);
                    c.waitingFor = inner;
                    if (inner != null) inner.parent = c;
                    if (inner == null || inner.done) Advance(c);
                    break;
                case Coroutine other:
                    if (other.done) Advance(c);
                    else other.parent = c;
                    break;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            var parent = c.parent;
            if (parent != null && !parent.done && parent.waitingFor == c) Advance(parent);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingFor)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case Coroutine inner: return inner.done;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case AsyncOperation op: return op.isDone;
                // Any other yielded value, null included, resumes at the next coroutine pass after
                // Update; Unity instead resumes WaitForFixedUpdate after the physics step and
                // WaitForEndOfFrame at the end of the frame.
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || !coroutines.Contains(c)) continue;
                // A coroutine started during this frame's Update or input and waiting on null is
                // in this snapshot, so it resumes in this same pass; in Unity, yield return null
                // from such a coroutine resumes only on the next frame.
                if (Ready(c)) Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat) =>
            invokes.Add((owner, method, Time.time + delay, repeat));

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var entry in invokes.ToList())
            {
                if (entry.at > Time.time || !invokes.Contains(entry)) continue;
                invokes.Remove(entry);
                if (entry.owner.destroyed) continue;
                if (entry.repeat > 0) invokes.Add((entry.owner, entry.method, entry.at + entry.repeat, entry.repeat));
                if (entry.owner.gameObject.activeInHierarchy) Call(entry.owner, entry.method);
            }
        }

        // ---- destroy, keep, clone ----

        internal static void Destroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            destroyQueue.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject g)
            {
                var all = Subtree(g).ToList();
                var live = IsLive(g);
                foreach (var b in all.SelectMany(x => x.components.OfType<Behaviour>()).ToList())
                {
                    if (b.onEnabled)
                    {
                        b.onEnabled = false;
                        Call(b, "OnDisable");
                    }
                }
                foreach (var b in all.SelectMany(x => x.components.OfType<Behaviour>()).ToList())
                {
                    if (b.awoken && live) Call(b, "OnDestroy");
                }
                var oldScene = SceneOf(g);
                g.transform.parent?.children.Remove(g.transform);
                foreach (var x in all)
                {
                    foreach (var c in x.components) Forget(c);
                    x.destroyed = true;
                    objects.Remove(x);
                }
                if (g.transform.parent == null) g.sceneData = oldScene;
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b)
                {
                    if (b.onEnabled)
                    {
                        b.onEnabled = false;
                        Call(b, "OnDisable");
                    }
                    if (b.awoken) Call(b, "OnDestroy");
                }
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m)
            {
                StopCoroutines(m, x => true);
                CancelInvoke(m, null);
            }
            if (c is Behaviour b) pendingStart.Remove(b);
            Physics.Removed(c);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g == null) return;
            g.transform.root.gameObject.sceneData = dontDestroy;
        }

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList()) CopyFields(pair.Key, pair.Value, map);
            clone.name = source.name + "(Clone)";
            var t = clone.transform;
            t.localPosition = source.transform.position;
            t.localRotation = source.transform.rotation;
            clone.sceneData = building ?? active;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            foreach (var c in map.Values.OfType<Component>()) Physics.Added(c);
            Refresh(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag };
            g.sceneData = null;
            if (source.transform is RectTransform) g.AddComponent<RectTransform>();
            var t = g.transform;
            map[source] = g;
            map[source.transform] = t;
            if (source.transform is RectTransform sr) ((RectTransform)t).CopyLayout(sr);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            if (parent != null) t.AttachTo(parent);
            foreach (var c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = g;
                if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabled;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform) CloneTree(child.gameObject, t, map);
            if (!source.activeSelf) g.SetActive(false);
            return g;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // Objects whose type comes from this assembly copy every field that is neither
            // readonly nor a delegate, private state included, unlike Unity, which copies only a
            // MonoBehaviour's serialized fields; game types follow the serialization test below.
            var stub = from.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!stub && !Serialized(f)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            var type = f.FieldType.IsArray ? f.FieldType.GetElementType() :
                f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type) ||
                   type.IsValueType && type.Namespace == "UnityEngine" || type.IsDefined(typeof(SerializableAttribute), false);
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var copy = (Array)a.Clone();
                    for (var i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Remap(item, map));
                    return newList;
                // An object of a [Serializable] class, alone or inside a copied array or List, is
                // handed to the clone by reference here, so original and clone share it; Unity
                // serializes such an object by value, so its clone gets its own copy.
                default:
                    return value;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
