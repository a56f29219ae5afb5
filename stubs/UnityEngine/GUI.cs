// Stand-in for the Unity engine (not Unity itself): the immediate-mode GUI. Nothing is drawn: each
// control of a frame is recorded, so that a host can print what the screen shows.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>One control that OnGUI drew this frame, with the rotation set before it.</summary>
    public sealed class GUIControl
    {
        public string Kind;
        public Rect Rect;
        public string Text;
        public string Style;
        public float Angle;
    }

    public static class GUI
    {
        internal static readonly List<GUIControl> drawn = new List<GUIControl>();
        internal static float angle;
        private static Rect? focus;

        public static int depth;
        public static GUISkin skin;

        public static void Label(Rect position, string text)
        {
            Label(position, text, "label");
        }

        public static void Label(Rect position, string text, string style)
        {
            Record("Label", position, text, style);
        }

        public static string TextField(Rect position, string text)
        {
            return TextField(position, text, int.MaxValue);
        }

        /// <summary>Takes the host's typed text while it has the focus: it was the field clicked last.</summary>
        public static string TextField(Rect position, string text, int maxLength)
        {
            text = Edit(position, text, maxLength);
            Record("TextField", position, text, "textfield");
            return text;
        }

        public static string PasswordField(Rect position, string password, char maskChar)
        {
            password = Edit(position, password, int.MaxValue);
            Record("PasswordField", position, new string(maskChar, password.Length), "textfield");
            return password;
        }

        public static bool Button(Rect position, string text)
        {
            return Button(position, text, "button");
        }

        /// <summary>True when the host clicked inside it this frame.</summary>
        public static bool Button(Rect position, string text, string style)
        {
            Record("Button", position, text, style);
            return Clicked(position);
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            Record("HorizontalSlider", position, value.ToString("0.0", CultureInfo.InvariantCulture), "horizontalslider");
            return value;
        }

        internal static void Reset()
        {
            focus = null;
            drawn.Clear();
        }

        private static bool Clicked(Rect position)
        {
            return Input.click.HasValue && position.Contains(Input.click.Value.x, Input.click.Value.y);
        }

        private static string Edit(Rect position, string text, int maxLength)
        {
            if (Clicked(position))
                focus = position;
            if (focus.Equals(position) && Input.typed != null)
                text += Input.typed;
            return text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }

        private static void Record(string kind, Rect position, string text, string style)
        {
            drawn.Add(new GUIControl { Kind = kind, Rect = position, Text = text, Style = style, Angle = angle });
        }
    }

    public static class GUIUtility
    {
        /// <summary>Turns every control drawn after it in this OnGUI call.</summary>
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            GUI.angle += angle;
        }
    }
}
