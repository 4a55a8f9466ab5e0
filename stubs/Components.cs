// Stand-in for Unity: the engine's components that the scripts call (Animator, NavMeshAgent,
// AudioSource, ParticleSystem, Terrain, Camera, MeshRenderer, UI Image), doing their work plainly.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Metres a second that the walk clip carries the model at Forward 1.</summary>
        public float clipSpeed = 5;
        public string[] layers = { "Base Layer" };
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        public Vector3 deltaPosition { get; private set; }
        public Quaternion deltaRotation { get; private set; } = Quaternion.identity;

        void Awake() => parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public int GetLayerIndex(string layerName) => Array.IndexOf(layers, layerName);
        public void Stop() => parameters.Clear();

        // Root motion, in step with physics: a script on this object that defines OnAnimatorMove
        // takes the motion over.
        void FixedUpdate()
        {
            // Unlike Unity, where deltaPosition comes from the clips' own root motion, this stub
            // derives it from the Forward parameter alone: Forward 0.5 at clipSpeed 5 moves 2.5
            // metres a second.
            deltaPosition = transform.forward * GetFloat("Forward") * clipSpeed * Time.deltaTime;
            if (!Engine.SendAll(gameObject, "OnAnimatorMove")) transform.position += deltaPosition;
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>A straight path, found where ground lies under the end point.</summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            bool found = OnGround(targetPosition);
            path.corners = found ? new[] { sourcePosition, targetPosition } : new Vector3[0];
            return found;
        }

        internal static bool OnGround(Vector3 p) => Physics.Raycast(p + Vector3.up * 2, -Vector3.up, 4, LayerMask.GetMask("Terrain"));
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool updatePosition = true, updateRotation = true;
        public NavMeshPath path = new NavMeshPath();
        Vector3 destination;
        bool hasPath, stopped;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = NavMesh.CalculatePath(transform.position, target, NavMesh.AllAreas, path);
        }

        public void Stop() => stopped = true;
        public void Resume() => stopped = false;
        public bool isOnNavMesh => isActiveAndEnabled && NavMesh.OnGround(transform.position);
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0;

        public Vector3 desiredVelocity =>
            stopped || remainingDistance <= stoppingDistance ? Vector3.zero : (destination - transform.position).normalized * speed;

        void Update()
        {
            // updateRotation is never read, so this agent never turns the object, unlike Unity's,
            // which turns it along its movement while updateRotation is true.
            if (updatePosition && isOnNavMesh)
                transform.position = Vector3.MoveTowards(transform.position, destination, desiredVelocity.magnitude * Time.deltaTime);
        }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        /// <summary>Seconds of the clip.</summary>
        public float length = 1;
        bool playing;
        float startTime;

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public bool isPlaying => playing && isActiveAndEnabled && (loop || Time.time - startTime < length);
    }

    public class ParticleSystem : Component
    {
        public float duration = 1, startLifetime = 1;
    }

    public class MeshRenderer : Component
    {
    }

    public class Terrain : Behaviour
    {
        public static Terrain activeTerrain => Object.FindObjectsOfType<Terrain>().FirstOrDefault();

        /// <summary>Flat ground: its height is the terrain's own.</summary>
        public float SampleHeight(Vector3 worldPosition) => transform.position.y;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (position.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, y = (position.y / Screen.height * 2 - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}
