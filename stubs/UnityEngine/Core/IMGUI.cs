// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, Event): draws nothing; a button reports the host's click on its text,
// and the text field that is drawn first in a frame (the one with the keyboard focus) takes the text the host types.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        private static readonly HashSet<string> _queued = new HashSet<string>();
        private static HashSet<string> _clicked = new HashSet<string>();
        private static readonly List<string> _shown = new List<string>();
        private static string _queuedText;
        private static string _typed;

        public static IReadOnlyList<string> ShownButtons
        {
            get { return _shown; }
        }

        public static void ClickButton(string text)
        {
            _queued.Add(text);
        }

        public static void Type(string text)
        {
            _queuedText = text;
        }

        internal static void Reset()
        {
            _queuedText = _typed = null;
            _queued.Clear();
            _clicked.Clear();
            _shown.Clear();
        }

        internal static void BeginFrame()
        {
            _clicked = new HashSet<string>(_queued);
            _queued.Clear();
            _typed = _queuedText;
            _queuedText = null;
            _shown.Clear();
            Event.current = Event.ForFrame();
        }

        internal static void EndFrame()
        {
            _clicked.Clear();
        }

        internal static string Typed(string text)
        {
            var typed = _typed ?? text;
            _typed = null;
            return typed;
        }

        internal static bool Pressed(string text)
        {
            _shown.Add(text);
            return _clicked.Remove(text);
        }
    }

    public class GUILayout
    {
        /// <summary>
        /// The layout options are ignored here, unlike Unity, where they set the button's size;
        /// only the text decides whether a press is reported.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Pressed(text);
        }

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options)
        {
            return GUI.Pressed(text);
        }

        /// <summary>
        /// Draws nothing in this stub, whereas Unity lays out and draws the label text.
        /// </summary>
        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
        {
            text = GUI.Typed(text);
            return text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }
    }

    public sealed class GUILayoutOption
    {
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseMove = 2,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        ScrollWheel = 6,
        Repaint = 7,
        Layout = 8
    }

    public class Event
    {
        public static Event current { get; set; }

        public EventType type { get; set; } = EventType.Repaint;
        public KeyCode keyCode { get; set; }

        /// <summary>
        /// Builds one event for the whole frame and reports at most one key, with a release taking
        /// precedence over a press; Unity instead calls OnGUI with a Layout event, a Repaint event
        /// and one event per input.
        /// </summary>
        internal static Event ForFrame()
        {
            var e = new Event();
            if (Input.KeyUpThisFrame(out var up))
            {
                e.type = up >= KeyCode.Mouse0 ? EventType.MouseUp : EventType.KeyUp;
                e.keyCode = up;
            }
            else if (Input.KeyDownThisFrame(out var down))
            {
                e.type = down >= KeyCode.Mouse0 ? EventType.MouseDown : EventType.KeyDown;
                e.keyCode = down;
            }
            return e;
        }
    }
}
