// Stand-in for Unity's player loop and engine services (UnityEngine, UnityEngine.SceneManagement):
// the frame loop that the start drives, coroutines, scene loading, and the time, screen, input
// and permissions that the start sets for each frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop: the start calls Frame once a frame.
    /// </summary>
    public static class Player
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double until;
        }

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();
        static double clock;
        internal static int framesDone;

        /// <summary>
        /// Forgets every object, for a new run.
        /// </summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            behaviours.Clear();
            routines.Clear();
        }

        /// <summary>
        /// Wakes the scripts added since the last frame, then runs Start, FixedUpdate, Update, the
        /// coroutines and LateUpdate on the active and enabled ones.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.frameCount++;
            clock += deltaTime;
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.pending).ToArray())
                Refresh(behaviour);
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.live && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            SendAll("FixedUpdate");
            SendAll("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner.gameObject.activeInHierarchy)
                    routines.Remove(routine);
                else if (routine.frame < Time.frameCount && clock >= routine.until - 1e-6 && !Advance(routine))
                    routines.Remove(routine);
            }
            SendAll("LateUpdate");
            framesDone++;
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.live && behaviour.started)
                    Send(behaviour, message);
            }
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            (System.Type, string) key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        /// <summary>
        /// Awake the first time the object is active, then OnEnable or OnDisable when the script's
        /// state changed.
        /// </summary>
        internal static void Refresh(MonoBehaviour behaviour)
        {
            behaviour.pending = false;
            bool active = behaviour.gameObject.activeInHierarchy;
            if (active && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            bool live = active && behaviour.enabled;
            if (live != behaviour.live)
            {
                behaviour.live = live;
                Send(behaviour, live ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Refresh(Transform transform)
        {
            foreach (MonoBehaviour behaviour in transform.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Refresh(behaviour);
            foreach (Transform child in transform.children.ToArray())
                Refresh(child);
        }

        /// <summary>
        /// Stops the scripts below the object, tells the woken ones that they are destroyed, then
        /// forgets them.
        /// </summary>
        internal static void Destroy(GameObject root)
        {
            root.destroyed = true;
            Refresh(root.transform);
            Forget(root.transform);
        }

        static void Forget(Transform transform)
        {
            foreach (MonoBehaviour behaviour in transform.gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray())
                Send(behaviour, "OnDestroy");
            GameObject.all.Remove(transform.gameObject);
            behaviours.RemoveAll(b => b.gameObject == transform.gameObject);
            foreach (Transform child in transform.children)
                Forget(child);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
                routines.Add(routine);
        }

        /// <summary>
        /// Runs to the next yield; a null yield resumes next frame, WaitForSeconds once its time
        /// has passed.
        /// </summary>
        static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                    return false;
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                return false;
            }
            routine.frame = Time.frameCount;
            routine.until = clock + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0f);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal int doneAfter;
        public bool allowSceneActivation;
        public bool isDone => Player.framesDone >= doneAfter;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public enum TouchPhase
    {
        Began, Moved, Ended
    }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// Holds the touches and axes that the start sets for the frame.
    /// </summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
    }

    public enum UserAuthorization
    {
        WebCam = 1
    }

    public static class Application
    {
        /// <summary>
        /// What the user granted; nothing until the start says otherwise.
        /// </summary>
        public static UserAuthorization granted;
        public static bool HasUserAuthorization(UserAuthorization mode) => (granted & mode) == mode;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.Error.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// The builders that the start registers by scene name, since scenes are not files here.
        /// </summary>
        public static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Destroys every root object that DontDestroyOnLoad did not keep, then builds
        /// the scene; the operation is done after the next frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            foreach (GameObject root in GameObject.all.Where(o => o.transform.parent == null && !o.kept).ToArray())
                Player.Destroy(root);
            active = new Scene { name = sceneName };
            scenes[sceneName]();
            return new AsyncOperation { doneAfter = Time.frameCount + 1 };
        }
    }
}
