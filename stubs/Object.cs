// Stand-in for Unity: UnityEngine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform), plain replacements that let the game's scripts run outside Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        // As in Unity, a destroyed object compares equal to null and tests false.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        /// <summary>
        /// Compares references only, so a destroyed object does not Equals null here, unlike Unity,
        /// whose Equals follows the same null rule as ==.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name, where Unity's Object.ToString adds the type in parentheses, as in
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original);
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// Collects components only, so FindObjectsOfType&lt;GameObject&gt;() gives an empty array
        /// here, while Unity returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.ActiveObjects().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Awaken(this);
        }

        public T GetComponent<T>() => transform.GetComponent<T>();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();
        public T[] GetComponents<T>() => transform.GetComponents<T>();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (transform.GetComponent(r.type) == null) AddComponent(r.type);
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Awaken(this);
            return c;
        }

        /// <summary>Finds an active object by name, or by a path "A/B/C" from a root object.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject g in Engine.ActiveObjects())
            {
                if (parts.Length == 1 && g.name == path) return g;
                if (parts.Length == 2 && g.transform.parent == null && g.name == parts[0])
                {
                    Transform t = g.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects().Where(g => g.tag == tag).ToArray();

        /// <summary>
        /// The options argument is ignored, while in Unity RequireReceiver logs an error when no
        /// component handles the message.
        /// </summary>
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            foreach (Transform t in transform.Tree())
                if (t.gameObject.activeInHierarchy) Engine.SendAll(t.gameObject, methodName);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public override string ToString() => gameObject.name;

        public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => gameObject.components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
        /// <summary>
        /// Tree walks inactive children too, so these find components on inactive objects, which
        /// Unity's default overloads skip.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => transform.Tree().SelectMany(t => t.gameObject.components).OfType<T>().ToArray();
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();

        public T[] GetComponentsInParent<T>()
        {
            List<T> found = new List<T>();
            // Includes components on inactive parents too, unlike Unity's default
            // GetComponentsInParent.
            for (Transform t = transform; t != null; t = t.parent) found.AddRange(t.gameObject.components.OfType<T>());
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal class Invocation { public string method; public float time, rate; }
        internal List<Invocation> invocations = new List<Invocation>();

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invocations.Add(new Invocation { method = methodName, time = Time.time + time, rate = repeatRate });
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            // No check stops a transform from taking one of its own descendants as parent, which
            // Unity refuses.
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // localScale never enters the world position, so a scaled parent moves its children as
            // if unscaled, unlike Unity.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        /// <summary>Finds a child, active or not, by name or by a path "A/B/C".</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public Transform FindChild(string path) => Find(path);

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position);
        }

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            Vector3 v = new Vector3(x, y, z);
            position += relativeTo == Space.World ? v : rotation * v;
        }

        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(x, y, z);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree()));
    }
}
