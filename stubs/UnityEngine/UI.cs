// Stand-in for UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.AI:
// events with listeners, UI widgets as data, a selection holder, and a plain nav mesh made of the
// tops of solid colliders. Plain stand-in, not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners called in order; one removed while the event runs is not called again.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        /// <summary>(host) How many listeners are attached.</summary>
        protected void Run(Action<Delegate> call) { foreach (var d in listeners.ToArray()) if (listeners.Contains(d)) call(d); }
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction a) => listeners.Add(a);
        public void RemoveListener(UnityAction a) { int i = listeners.LastIndexOf(a); if (i >= 0) listeners.RemoveAt(i); }
        public void Invoke() => Run(d => ((UnityAction)d)());
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> a) => listeners.Add(a);
        public void RemoveListener(UnityAction<T0> a) { int i = listeners.LastIndexOf(a); if (i >= 0) listeners.RemoveAt(i); }
        public void Invoke(T0 v) => Run(d => ((UnityAction<T0>)d)(v));
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public abstract class BaseInputModule : UIBehaviour { }
    /// <summary>Holds the selected object; current is the first enabled one in the scene.</summary>
    public class EventSystem : UIBehaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }
        public static EventSystem current => Engine.components.OfType<EventSystem>().FirstOrDefault(e => e.isActiveAndEnabled);
        public void SetSelectedGameObject(GameObject g) => currentSelectedGameObject = g;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour { public Transform rectTransform => transform; public Color color = Color.white; public Material material; }
    public class MaskableGraphic : Graphic { }
    public class RawImage : MaskableGraphic { public Texture texture; public Rect uvRect = new Rect(0, 0, 1, 1); }
    public class Text : MaskableGraphic { public string text = ""; }
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public void Select() { var es = EventSystem.current; if (es != null) es.SetSelectedGameObject(gameObject); }
    }
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public float minValue, maxValue = 1f;
        float v;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value { get => v; set { float n = Mathf.Clamp(value, minValue, maxValue); if (n == v) return; v = n; onValueChanged.Invoke(v); } }
    }
    public class Toggle : Selectable { }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
    public class NavMeshPath
    {
        internal Vector3[] points = new Vector3[0];
        /// <summary>A copy of the corners, as Unity gives it.</summary>
        public Vector3[] corners => (Vector3[])points.Clone();
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    /// <summary>The walkable surface is the top of every solid box collider.</summary>
    public static class NavMesh
    {
        /// <summary>
        /// areaMask is ignored and every hit reports mask 1, whereas Unity samples only the areas
        /// in the mask.
        /// </summary>
        public static bool SamplePosition(Vector3 source, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (var c in Physics.Live())
            {
                if (c.isTrigger || !(c is BoxCollider)) continue;
                Bounds b = c.bounds;
                Vector3 p = new Vector3(Mathf.Clamp(source.x, b.min.x, b.max.x), b.max.y, Mathf.Clamp(source.z, b.min.z, b.max.z));
                float d = Vector3.Distance(p, source);
                if (d <= maxDistance && d < best) { best = d; hit = new NavMeshHit { position = p, normal = Vector3.up, distance = d, mask = 1, hit = true }; }
            }
            return best < float.MaxValue;
        }
        /// <summary>
        /// Ignores areaMask and the surface and always returns true with a complete straight path,
        /// unlike Unity, which searches the nav mesh and can return false or a partial path.
        /// </summary>
        public static bool CalculatePath(Vector3 from, Vector3 to, int areaMask, NavMeshPath path)
        {
            path.points = new[] { from, to };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    /// <summary>Walks its path's corners at speed while enabled; paths are straight lines.</summary>
    public class NavMeshAgent : Behaviour
    {
        NavMeshPath current = new NavMeshPath();
        int corner;
        /// <summary>
        /// Only speed moves this agent: acceleration, stoppingDistance, radius and height are never
        /// read. Unity's agent ramps up by acceleration and halts stoppingDistance short of the
        /// destination.
        /// </summary>
        public float speed = 3.5f, acceleration = 8f, stoppingDistance, radius = 0.5f, height = 2f;
        public bool isStopped, updateRotation = true;
        public Vector3 velocity { get; set; }
        public bool hasPath => current.points.Length > 0 && corner < current.points.Length;
        public Vector3 destination { get => current.points.Length > 0 ? current.points[current.points.Length - 1] : transform.position; set => SetDestination(value); }
        public NavMeshPath path { get { var p = new NavMeshPath { points = current.points, status = current.status }; return p; } set => SetPath(value); }
        public float remainingDistance
        {
            get
            {
                if (!hasPath) return 0f;
                float d = Vector3.Distance(transform.position, current.points[corner]);
                for (int i = corner + 1; i < current.points.Length; i++) d += Vector3.Distance(current.points[i - 1], current.points[i]);
                return d;
            }
        }
        public bool CalculatePath(Vector3 target, NavMeshPath p) => NavMesh.CalculatePath(transform.position, target, -1, p);
        public bool SetDestination(Vector3 target) { var p = new NavMeshPath(); CalculatePath(target, p); return SetPath(p); }
        public bool SetPath(NavMeshPath p) { current = new NavMeshPath { points = (Vector3[])p.points.Clone(), status = p.status }; corner = current.points.Length > 1 ? 1 : 0; return current.points.Length > 0; }
        public void ResetPath() { current = new NavMeshPath(); corner = 0; }
        /// <summary>
        /// Always returns true without checking the nav mesh, where Unity's Warp fails for a point
        /// off the mesh.
        /// </summary>
        public bool Warp(Vector3 p) { transform.position = p; ResetPath(); return true; }
        /// <summary>
        /// Adds the whole offset with no nav mesh limit, unlike Unity's Move, which keeps the agent
        /// on the mesh.
        /// </summary>
        public void Move(Vector3 offset) => transform.position += offset;
        void Update()
        {
            if (isStopped || !hasPath) { velocity = Vector3.zero; return; }
            float step = speed * Time.deltaTime;
            while (step > 0 && hasPath)
            {
                Vector3 to = current.points[corner] - transform.position;
                // a step that reaches the corner but for float error (0.1 mm) lands on it, so the path ends that frame
                if (to.magnitude <= step + 1e-4f) { transform.position = current.points[corner]; step -= to.magnitude; corner++; }
                else
                {
                    transform.position += to.normalized * step;
                    if (updateRotation && new Vector3(to.x, 0, to.z).sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
                    velocity = to.normalized * speed;
                    step = 0;
                }
            }
        }
    }
}
