// Stand-in for Unity: the engine's player loop. Its public members are the stand-in's own entry,
// called by the start program (play/) and the tests: Step runs one frame, Run runs game time,
// sceneBuilder builds the scene that SceneManager.LoadScene names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 0.02f;
        public static Action<string> sceneBuilder;
        public static bool quit;
        public static string scene;

        internal static List<GameObject> objects = new List<GameObject>();
        static List<(Object obj, float time)> destroying = new List<(Object, float)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string sceneToLoad;
        static bool loading;

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frameTime) && !quit; i++) Step();
        }

        /// <summary>One frame: the scene that LoadScene asked for, Start, FixedUpdate and physics events
        /// (not while time stands still), Update, due Invokes, LateUpdate, then deferred destruction.</summary>
        public static void Step()
        {
            if (sceneToLoad != null) Load();
            Input.BeginFrame();
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Behaviour b in Behaviours())
                if (!b.started && !b.destroyed && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // FixedUpdate runs exactly once a frame here, with the frame's deltaTime, and not at
            // all at timeScale 0. Unity instead runs it zero or more times a frame on its own
            // fixed step.
            if (Time.timeScale > 0)
            {
                SendToStarted("FixedUpdate");
                Contacts();
            }
            SendToStarted("Update");
            foreach (MonoBehaviour m in ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>())
                foreach (MonoBehaviour.Invocation i in m.invocations.Where(i => i.time <= Time.time).ToList())
                {
                    if (i.rate < 0) m.invocations.Remove(i);
                    else i.time += i.rate;
                    if (!m.destroyed && m.gameObject.activeInHierarchy) Send(m, i.method);
                }
            SendToStarted("LateUpdate");
            foreach (var d in destroying.Where(d => d.time <= Time.time).ToList())
            {
                destroying.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
        }

        internal static void LoadScene(string name) => sceneToLoad = name;

        static void Load()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            destroying.Clear();
            contacts.Clear();
            scene = sceneToLoad;
            sceneToLoad = null;
            loading = true;
            try { sceneBuilder(scene); }
            finally { loading = false; }
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Awaken(g);
        }

        internal static List<GameObject> ActiveObjects() => objects.Where(g => g.activeInHierarchy).ToList();

        static List<Behaviour> Behaviours() =>
            ActiveObjects().SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.enabled).ToList();

        static void SendToStarted(string method)
        {
            foreach (Behaviour b in Behaviours())
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Send(b, method);
        }

        /// <summary>Calls Awake once on each component of an object once it is active in the scene.</summary>
        internal static void Awaken(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (Transform t in g.transform.Tree().Where(t => t.gameObject.activeInHierarchy))
                foreach (Component c in t.gameObject.components.ToList().Where(c => !c.awoken))
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
        }

        /// <summary>Calls a message method found by name, public or not; an exception is logged, as
        /// Unity logs it, and the frame goes on. Returns whether the component has the method.</summary>
        internal static bool Send(Component c, string method, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), method);
            if (m == null) return false;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + " in " + c.GetType().Name + "." + method + ": " + e.InnerException.Message);
            }
            return true;
        }

        internal static bool SendAll(GameObject g, string method, params object[] args)
        {
            bool received = false;
            foreach (Component c in g.components.ToList()) received |= Send(c, method, args);
            return received;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        /// <summary>Sends OnTriggerEnter/OnTriggerExit and OnCollisionEnter as colliders begin and end overlapping.</summary>
        static void Contacts()
        {
            List<Collider> colliders = ActiveObjects().SelectMany(g => g.components).OfType<Collider>().ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!Physics.Overlaps(a, b)) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    // Any overlapping pair raises events here, without the Rigidbody that Unity
                    // needs on one of the two, and no OnTriggerStay, OnCollisionStay or
                    // OnCollisionExit is ever sent.
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendAll(a.gameObject, "OnTriggerEnter", b);
                        SendAll(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        SendAll(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        SendAll(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            foreach ((Collider a, Collider b) in contacts.Where(p => !now.Contains(p)))
                if ((a.isTrigger || b.isTrigger) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    SendAll(a.gameObject, "OnTriggerExit", b);
                    SendAll(b.gameObject, "OnTriggerExit", a);
                }
            contacts = now;
        }

        internal static void Destroy(Object obj, float t) => destroying.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            // No OnDisable or OnDestroy message is sent on destroying here, unlike Unity, which
            // calls OnDestroy on a destroyed script.
            if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject g = (GameObject)obj;
            g.transform.parent?.children.Remove(g.transform);
            foreach (Transform t in g.transform.Tree())
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(x => x.destroyed = true);
                objects.Remove(t.gameObject);
            }
        }

        /// <summary>Instantiate: copies the whole hierarchy with its components' fields, pointing
        /// references inside the hierarchy at the copies. The copy keeps the world position.</summary>
        internal static T Clone<T>(T original) where T : Object
        {
            GameObject root = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            foreach (Transform t in root.transform.Tree())
            {
                map[t.gameObject] = MemberwiseCopy(t.gameObject);
                foreach (Component c in t.gameObject.components) map[c] = MemberwiseCopy(c);
            }
            // Every field is copied here, private or not, unlike Unity, which copies only
            // serialized fields and leaves the others at their defaults.
            foreach (KeyValuePair<object, object> pair in map)
                foreach (FieldInfo f in Fields(pair.Key.GetType()))
                    f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));
            foreach (object copy in map.Values)
            {
                if (copy is GameObject g) objects.Add(g);
                if (copy is Component c) c.awoken = c.started = false;
                if (copy is MonoBehaviour m) m.invocations = new List<MonoBehaviour.Invocation>();
            }
            GameObject clone = (GameObject)map[root];
            clone.transform.SetParent(null, false);
            clone.transform.position = root.transform.position;
            clone.transform.rotation = root.transform.rotation;
            Awaken(clone);
            return (T)map[original];
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate) return value;
            if (value is Object) return map.TryGetValue(value, out object mapped) ? mapped : value;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Copy(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(Copy(item, map));
                return copy;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
            {
                object copy = MemberwiseCopy(value);
                foreach (FieldInfo f in Fields(type)) f.SetValue(copy, Copy(f.GetValue(value), map));
                return copy;
            }
            return value;
        }

        static object MemberwiseCopy(object o) =>
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }
    }
}
