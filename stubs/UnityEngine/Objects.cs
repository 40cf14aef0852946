// Stand-in for Unity's object model (UnityEngine, UnityEngine.UI): objects and components, the
// transform hierarchy, activation, and the plain components that the scripts use. Nothing is
// rendered, simulated or animated; the components only keep what is set on them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        /// <summary>
        /// The first component of that type on an active object.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => GameObject.all.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, destroyed;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Sends Awake, OnEnable or OnDisable at once to the scripts below that this wakes or stops.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            Player.Refresh(transform);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Player.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Skips inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            if (!activeInHierarchy)
                return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        /// <summary>
        /// Active objects only.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// With worldPositionStays this stub keeps only the world position and rotation and sends
        /// no OnEnable or OnDisable, unlike Unity, which also keeps the world scale and sends those
        /// messages when the move changes whether the object is active in the hierarchy.
        /// </summary>
        public void SetParent(Transform value, bool worldPositionStays)
        {
            Vector3 keptPosition = position;
            Quaternion keptRotation = rotation;
            parent?.children.Remove(this);
            parent = value;
            value?.children.Add(this);
            if (worldPositionStays)
            {
                position = keptPosition;
                rotation = keptRotation;
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 local = localRotation * Vector3.Scale(localScale, point) + localPosition;
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parent != null)
                point = parent.InverseTransformPoint(point);
            Vector3 local = Quaternion.Inverse(localRotation) * (point - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }
    }

    public class Behaviour : Component
    {
        bool enabledSelf = true;

        /// <summary>
        /// Sends OnEnable or OnDisable at once to a script on an active object.
        /// </summary>
        public bool enabled
        {
            get => enabledSelf;
            set
            {
                enabledSelf = value;
                if (this is MonoBehaviour behaviour)
                    Player.Refresh(behaviour);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool pending = true, awoken, started, live;
        public bool useGUILayout = true;

        /// <summary>
        /// Runs the routine to its first yield at once; the frame loop runs the rest.
        /// </summary>
        public void StartCoroutine(System.Collections.IEnumerator routine) => Player.StartCoroutine(this, routine);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.all.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Canvas : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The parameters as they were last set; a trigger stays set, since no transition uses it.
        /// </summary>
        public readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        public void SetBool(string parameter, bool value) => values[parameter] = value;
        public void SetInteger(string parameter, int value) => values[parameter] = value;
        public int GetInteger(string parameter) => values.TryGetValue(parameter, out object value) ? (int)value : 0;
        public void SetTrigger(string parameter) => values[parameter] = true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// A plain field here, so each read gives the same array and the same Material objects,
        /// unlike Unity, whose materials getter returns a new array of per-renderer material
        /// instances.
        /// </summary>
        public Material[] materials = new Material[0];
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetColor(string property, Color color) => colors[property] = color;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color color) ? color : Color.black;
        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;
        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out Vector2 offset) ? offset : Vector2.zero;
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get => transform.position; set => transform.position = value; }
    }

    /// <summary>
    /// A separate component here, added beside the object's Transform, unlike Unity, where
    /// RectTransform derives from Transform and takes its place.
    /// </summary>
    public class RectTransform : Component
    {
        public Vector2 offsetMin, offsetMax;
    }

    /// <summary>
    /// FindObjectsOfTypeAll searches only the objects created in this run and their components,
    /// unlike Unity, which also returns loaded assets such as materials.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Inactive objects too.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(System.Type type) => GameObject.all.Concat<Object>(GameObject.all.SelectMany(o => o.components)).Where(type.IsInstanceOfType).ToArray();
    }

    public static class Gizmos
    {
        public static Color color;

        /// <summary>
        /// Draws nothing here, unlike Unity, which draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspectorAttribute : System.Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
