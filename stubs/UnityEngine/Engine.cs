// Stand-in for the game engine (UnityEngine): the run loop, scenes, life cycle, cloning; the host's entry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// The engine's side for the host (stubs/Player and tests): scenes, resources, prefabs and frames.
    /// Objects made while the host builds (LoadScene, Build) get Awake and OnEnable once all are made.
    /// </summary>
    public static class Engine
    {
        public class FrameInput
        {
            public bool mouseDown, mouseUp;
            public Vector3 mousePosition;
            public List<KeyCode> keysHeld = new List<KeyCode>();
            public List<KeyCode> keysUp = new List<KeyCode>();
            public List<Touch> touches = new List<Touch>();
        }

        private const float FrameStep = 1f / 60f;
        private const float FixedStep = 0.02f;
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // The live objects and components (not prefab assets), in creation order.
        private static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();

        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
        internal static string pendingLoad;
        private static int building; // > 0 while the host builds or Instantiate copies: Awake waits
        private static double accumulator;
        private static int frameCount;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterResource(string name, Object asset) => resources[name] = asset;

        internal static Object Load(string name) => resources.TryGetValue(name, out Object asset) ? asset : null;

        /// <summary>Takes the hierarchy of a game object (or of a component's object) out of the world: an asset until cloned.</summary>
        public static T MakePrefab<T>(T root) where T : Object
        {
            GameObject go = root as GameObject ?? (root as Component).gameObject;
            go.transform.SetParentRaw(null);
            foreach (GameObject g in Tree(go))
            {
                g.asset = true;
                g.components.ForEach(c => c.asset = true);
            }
            Sweep(o => o.asset);
            return root;
        }

        /// <summary>At once: destroys every live object not kept, runs the scene's builder, then wakes the new objects.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Console.WriteLine("Scene '" + name + "' couldn't be loaded: it is not registered");
                return;
            }
            pendingLoad = null;
            foreach (GameObject root in objects.Where(g => g.transform.parent is null && !g.kept).ToList())
            {
                DestroyNow(root);
            }
            Sweep(o => o.destroyed);
            Application.loadedLevelName = name;
            Build(build);
        }

        /// <summary>Runs the builder; Awake and OnEnable of what it made wait until it is done.</summary>
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    Refresh(b);
                }
            }
        }

        /// <summary>One frame of 1/60 s: Start, fixed steps with physics, Start, Update, coroutines, then destroys and a scene load.</summary>
        public static void RunFrame(FrameInput input)
        {
            Input.current = input;
            frameCount++;
            StartNew();
            accumulator += FrameStep * Time.timeScale;
            while (accumulator >= FixedStep - 1e-6)
            {
                accumulator -= FixedStep;
                Time.deltaTime = FixedStep;
                Time.fixedTime += FixedStep;
                SendAll("FixedUpdate");
                Physics.Step(FixedStep);
            }
            StartNew();
            // Every frame counts as exactly 1/60 s of game time scaled by timeScale, whatever real
            // time passed, unlike Unity, where deltaTime is the measured time of the previous
            // frame.
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            SendAll("Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.frame < frameCount && Time.time >= co.resumeAt)
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
                Sweep(o => o.destroyed);
            }
            if (pendingLoad != null)
            {
                LoadScene(pendingLoad);
            }
        }

        /// <summary>For tests: forgets every object (they count as destroyed), scene, resource and pending work.</summary>
        public static void Reset()
        {
            objects.ForEach(g => g.destroyed = true);
            components.ForEach(c => c.destroyed = true);
            Sweep(o => true);
            scenes.Clear();
            resources.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            Physics.overlaps.Clear();
            pendingLoad = null;
            building = 0;
            accumulator = 0;
            frameCount = 0;
            Time.time = Time.fixedTime = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.current = new FrameInput();
            // A fixed portrait size is set on reset, unlike Unity, where Screen reports the actual
            // window or display.
            Screen.width = 1080;
            Screen.height = 1920;
            Application.loadedLevelName = "";
        }

        /// <summary>The live objects, active or not, in creation order.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed).ToList();

        internal static void Register(GameObject go) => objects.Add(go);

        internal static void Register(Component c)
        {
            if (c.asset)
            {
                return;
            }
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
            }
            if (c is Collider col)
            {
                colliders.Add(col);
            }
        }

        private static void Sweep(Predicate<Object> gone)
        {
            objects.RemoveAll(gone);
            components.RemoveAll(gone);
            behaviours.RemoveAll(gone);
            colliders.RemoveAll(gone);
        }

        internal static GameObject Find(string name) => objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

        private static void StartNew()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && b.started)
                {
                    Send(b, message);
                }
            }
        }

        /// <summary>Brings a script's state in line with its object: Awake on first activation, OnEnable / OnDisable.</summary>
        internal static void Refresh(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b is null || building > 0 || b.asset || b.destroyed)
            {
                return;
            }
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool on = b.enabled && b.gameObject.activeInHierarchy;
            if (on && !b.live)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
            else if (!on && b.live)
            {
                Disable(b);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in Tree(go).SelectMany(g => g.components).ToList())
            {
                Refresh(c);
            }
        }

        /// <summary>OnDisable; the coroutines stop when the object is no longer active (or destroyed).</summary>
        private static void Disable(MonoBehaviour b)
        {
            b.live = false;
            Send(b, "OnDisable");
            if (b.destroyed || !b.gameObject.activeInHierarchy)
            {
                coroutines.ForEach(co => co.done |= ReferenceEquals(co.owner, b));
            }
        }

        private static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                list.AddRange(list[i].transform.children.Select(t => t.gameObject));
            }
            return list;
        }

        /// <summary>Sends a message to a script by name, whatever its access; an exception is logged and the frame goes on.</summary>
        internal static void Send(MonoBehaviour b, string message, object argument = null)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == message);
                }
                messages[(type, message)] = m;
            }
            if (m != null)
            {
                Call(m, b, m.GetParameters().Length == 0 ? null : new object[] { argument });
            }
        }

        internal static void Call(MethodInfo m, object target, object[] arguments)
        {
            try
            {
                m.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            Step(co);
            if (!co.done)
            {
                coroutines.Add(co);
            }
            return co;
        }

        /// <summary>Runs a coroutine up to its next yield: null waits a frame, WaitForSeconds game time.</summary>
        private static void Step(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
            {
                co.done = true;
                return;
            }
            try
            {
                co.done = !co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                co.done = true;
            }
            co.frame = frameCount;
            // Only WaitForSeconds delays a coroutine here; any other yielded value, including a
            // nested coroutine, resumes it on the next frame, unlike Unity, which waits for that
            // coroutine to finish or for the instruction's own moment.
            WaitForSeconds wait = co.done ? null : co.routine.Current as WaitForSeconds;
            co.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
        }

        internal static void Destroy(Object o)
        {
            // Destroying an asset is silently ignored here, while Unity refuses it with an error.
            if (!Object.IsNull(o) && !o.asset)
            {
                toDestroy.Add(o);
            }
        }

        private static void DestroyNow(Object o)
        {
            // A Transform is silently left alone here, while Unity logs an error instead of
            // destroying it.
            if (o.destroyed || o is Transform)
            {
                return;
            }
            if (o is GameObject go)
            {
                List<GameObject> tree = Tree(go);
                foreach (MonoBehaviour b in tree.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.live).ToList())
                {
                    Disable(b);
                }
                go.transform.SetParentRaw(null);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    g.components.ForEach(x => x.destroyed = true);
                }
                return;
            }
            o.destroyed = true;
            if (o is Component c)
            {
                if (c is MonoBehaviour b && b.live)
                {
                    Disable(b);
                }
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Instantiate: clones the whole hierarchy, references inside it remapped to the clone's parts.</summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original is null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                Object copy = original.Copy();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            building++;
            try
            {
                root = CopyTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component from)
                    {
                        foreach (FieldInfo f in SerializedFields(from.GetType()))
                        {
                            f.SetValue(pair.Value, Remap(f.GetValue(from), map));
                        }
                    }
                }
                root.name = source.name + "(Clone)";
                root.transform.localPosition = position ?? source.transform.position;
                root.transform.localRotation = rotation ?? source.transform.rotation;
            }
            finally
            {
                building--;
            }
            if (building == 0)
            {
                RefreshTree(root);
            }
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Transform s = source.transform;
            GameObject go = new GameObject(source.name, s.GetType()) { layer = source.layer, active = source.active };
            Transform t = go.transform;
            t.localPosition = s.localPosition;
            t.localRotation = s.localRotation;
            t.localScale = s.localScale;
            t.SetParentRaw(parent);
            map[source] = go;
            map[s] = t;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                map[c] = go.Add(c.GetType());
            }
            foreach (Transform child in s.children)
            {
                CopyTree(child.gameObject, t, map);
            }
            return go;
        }

        /// <summary>A field's value for the clone: parts of the original hierarchy become the clone's parts.</summary>
        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is UnityEvent e)
            {
                return e.Copy(x => (Object)Remap(x, map));
            }
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    copy.SetValue(Remap(a.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object x in list)
                {
                    copy.Add(Remap(x, map));
                }
                return copy;
            }
            // Any other value, such as an instance of a serializable class, is shared by the
            // original and the clone, unlike Unity, whose Instantiate gives the clone its own copy
            // of such fields.
            return value;
        }

        /// <summary>Public and [SerializeField] instance fields of the type and its bases, base first.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (!serializedFields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    list.InsertRange(0, t.GetFields(AnyInstance | BindingFlags.DeclaredOnly).Where(f => !f.IsInitOnly
                        && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
                }
                fields = serializedFields[type] = list.ToArray();
            }
            return fields;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Application
    {
        /// <summary>
        /// Stored but never read here: frames always advance by 1/60 s, unlike Unity, where this
        /// setting limits the real frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.pendingLoad = name;

        /// <summary>
        /// Only prints the address to the console, where Unity would open it with the system's
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public static class Resources
    {
        /// <summary>
        /// Looks up an asset registered under exactly this name and ignores Resources folders,
        /// unlike Unity, which loads from those folders by path.
        /// </summary>
        public static Object Load(string path) => Engine.Load(path);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
