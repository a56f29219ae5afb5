// Stand-in for the Unity engine (not Unity itself): time, keyboard and mouse input, screen and log.
namespace UnityEngine
{
    /// <summary>Simulated time, advanced by the host's frames; inside FixedUpdate it is the fixed step's.</summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space,
        C,
        E,
        I,
        O,
        Q,
        W,
        UpArrow,
        DownArrow
    }

    /// <summary>The state the host set for this frame; Down and Up compare with the frame before.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        internal static readonly bool[] buttons = new bool[3];
        internal static Vector3 mouse;
        internal static Vector3 lastMouse;
        internal static Vector2? click;
        internal static string typed;

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        /// <summary>A key by its name, such as "space" or "q".</summary>
        public static bool GetKey(string name)
        {
            return GetKey(Enum.Parse<KeyCode>(name, true));
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key) && !lastKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !keys.Contains(key) && lastKeys.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return buttons[button];
        }

        /// <summary>In pixels from the bottom left, as in Unity.</summary>
        public static Vector3 mousePosition { get { return mouse; } }

        /// <summary>"Mouse X" and "Mouse Y": the mouse's move in pixels since the last frame.</summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse X")
                return mouse.x - lastMouse.x;
            if (axisName == "Mouse Y")
                return mouse.y - lastMouse.y;
            throw new ArgumentException("Input Axis " + axisName + " is not set up");
        }
    }

    public static class Screen
    {
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
