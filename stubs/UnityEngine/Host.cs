// Stand-in for the Unity engine (not Unity itself): the player loop. A host program builds a scene
// in code, sets the input for each frame and calls Frame; this runs the scripts as Unity would.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private const float FixedStep = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> added = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> running = new List<MonoBehaviour>();
        private static readonly HashSet<MonoBehaviour> awake = new HashSet<MonoBehaviour>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static double frameTime;
        private static double fixedTime;

        private sealed class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public float ResumeAt;
        }

        /// <summary>The scene's objects that are not destroyed.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => o); } }

        /// <summary>The controls that OnGUI drew in the last frame.</summary>
        public static IReadOnlyList<GUIControl> Screen { get { return GUI.drawn; } }

        /// <summary>One frame: Awake and Start for new scripts, the fixed steps with physics, Update,
        /// coroutines, LateUpdate, then OnGUI.</summary>
        public static void Frame(float deltaTime)
        {
            List<MonoBehaviour> starting = added.ToList();
            added.Clear();
            foreach (MonoBehaviour behaviour in starting)
            {
                awake.Add(behaviour);
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in starting)
                Call(behaviour, "Start");
            running.AddRange(starting);
            frameTime += deltaTime;
            while (fixedTime + FixedStep <= frameTime + 1e-6)
            {
                fixedTime += FixedStep;
                Time.time = (float)fixedTime;
                Time.deltaTime = FixedStep;
                CallAll("FixedUpdate");
                Physics.Step(FixedStep);
            }
            Time.time = (float)frameTime;
            Time.deltaTime = deltaTime;
            CallAll("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (routine.Owner && Time.time >= routine.ResumeAt)
                    Step(routine);
            }
            routines.RemoveAll(r => !r.Owner);
            CallAll("LateUpdate");
            GUI.drawn.Clear();
            foreach (MonoBehaviour behaviour in running.ToList())
            {
                GUI.angle = 0;
                Call(behaviour, "OnGUI");
            }
            Input.lastKeys.Clear();
            Input.lastKeys.UnionWith(Input.keys);
            Input.lastMouse = Input.mouse;
            Input.click = null;
            Input.typed = null;
            running.RemoveAll(b => !b);
            objects.RemoveAll(o => !o);
        }

        /// <summary>Destroys every object of the scene, as loading another scene does.</summary>
        public static void Clear()
        {
            foreach (GameObject gameObject in objects.ToList())
                UnityEngine.Object.Destroy(gameObject);
            objects.Clear();
        }

        /// <summary>A new start: no objects, time zero, no input, the random numbers from their seed.</summary>
        public static void Reset()
        {
            Clear();
            added.Clear();
            running.Clear();
            awake.Clear();
            routines.Clear();
            frameTime = fixedTime = 0;
            Time.time = Time.deltaTime = 0;
            Input.keys.Clear();
            Input.lastKeys.Clear();
            Array.Clear(Input.buttons);
            Input.mouse = Input.lastMouse = Vector3.zero;
            Input.click = null;
            Input.typed = null;
            GUI.Reset();
            Physics.Reset();
            Random.generator = new System.Random(0);
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                Input.keys.Add(key);
            else
                Input.keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool down)
        {
            Input.buttons[button] = down;
        }

        /// <summary>Screen pixels from the top left, as the GUI counts them.</summary>
        public static void MoveMouse(float x, float y)
        {
            Input.mouse = new Vector3(x, UnityEngine.Screen.height - y, 0);
        }

        /// <summary>A click at a point for the next frame's GUI.</summary>
        public static void Click(float x, float y)
        {
            MoveMouse(x, y);
            Input.click = new Vector2(x, y);
        }

        /// <summary>Text typed before the next frame, for the text field with the focus.</summary>
        public static void Type(string text)
        {
            Input.typed += text;
        }

        /// <summary>Calls a message such as OnTriggerStay on every script of an object.</summary>
        public static void Send(GameObject gameObject, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                Call(behaviour, message, args);
        }

        internal static void Added(MonoBehaviour behaviour)
        {
            added.Add(behaviour);
        }

        internal static void Destroyed(Component component)
        {
            if (component is MonoBehaviour behaviour && awake.Remove(behaviour))
                Invoke(behaviour, "OnDestroy");
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { Owner = owner, Body = body };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>Runs a coroutine to its next yield: WaitForSeconds waits its time, anything else a frame.</summary>
        private static void Step(Routine routine)
        {
            try
            {
                if (!routine.Body.MoveNext())
                    routines.Remove(routine);
                else if (routine.Body.Current is WaitForSeconds wait)
                    routine.ResumeAt = Time.time + wait.seconds;
                else
                    routine.ResumeAt = Time.time + 1e-6f;
            }
            catch (Exception e)
            {
                routines.Remove(routine);
                Debug.Log(e);
            }
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour behaviour in running.ToList())
                Call(behaviour, message);
        }

        private static void Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (behaviour)
                Invoke(behaviour, message, args);
        }

        /// <summary>An exception in a script is logged and the frame goes on, as in Unity.</summary>
        private static void Invoke(MonoBehaviour behaviour, string message, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(type, message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}
