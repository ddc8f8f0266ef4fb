// Stand-in for Unity's Input: keys, mouse and scroll as the host sets them, one frame at a time, and mouse buttons held
// from a press to a release; no touch screen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        private static HashSet<KeyCode> _queued = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _holding = new HashSet<KeyCode>();
        private static Vector3 _mousePosition;
        private static Vector3 _lastMousePosition;
        private static Vector3 _mouseDelta;
        private static float _queuedScroll;
        private static float _scroll;

        public static Vector3 mousePosition
        {
            get { return _mousePosition; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static bool anyKeyDown
        {
            get { return _down.Count > 0; }
        }

        public static void PressKey(KeyCode key)
        {
            _queued.Add(key);
        }

        public static void Click(Vector3 screenPosition, int button = 0)
        {
            _mousePosition = screenPosition;
            _queued.Add(KeyCode.Mouse0 + button);
        }

        public static void MoveMouse(Vector3 screenPosition)
        {
            _mousePosition = screenPosition;
        }

        public static void HoldMouseButton(int button)
        {
            _holding.Add(KeyCode.Mouse0 + button);
        }

        public static void ReleaseMouseButton(int button)
        {
            _holding.Remove(KeyCode.Mouse0 + button);
        }

        public static void Scroll(float delta)
        {
            _queuedScroll += delta;
        }

        internal static void Reset()
        {
            _queued.Clear();
            _held.Clear();
            _down.Clear();
            _up.Clear();
            _holding.Clear();
            _mousePosition = _lastMousePosition = Vector3.zero;
            _queuedScroll = _scroll = 0f;
        }

        internal static void BeginFrame()
        {
            _up = new HashSet<KeyCode>(_held.Where(k => !_holding.Contains(k)));
            _down = new HashSet<KeyCode>(_queued.Concat(_holding.Where(k => !_held.Contains(k))));
            _held = new HashSet<KeyCode>(_queued.Concat(_holding));
            _queued = new HashSet<KeyCode>();
            _scroll = _queuedScroll;
            _queuedScroll = 0f;
            _mouseDelta = _mousePosition - _lastMousePosition;
            _lastMousePosition = _mousePosition;
        }

        internal static bool MouseChanged
        {
            get { return _mouseDelta != Vector3.zero || _down.Contains(KeyCode.Mouse0) || _up.Contains(KeyCode.Mouse0); }
        }

        internal static bool KeyUpThisFrame(out KeyCode key)
        {
            key = _up.FirstOrDefault();
            return _up.Count > 0;
        }

        internal static bool KeyDownThisFrame(out KeyCode key)
        {
            key = _down.FirstOrDefault();
            return _down.Count > 0;
        }

        public static bool GetKey(KeyCode key)
        {
            return _held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return _up.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return _held.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return _down.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return _up.Contains(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse ScrollWheel":
                    return _scroll * 0.1f;
                case "Mouse X":
                    return _mouseDelta.x * 0.1f;
                case "Mouse Y":
                    return _mouseDelta.y * 0.1f;
                // Jumps straight to -1, 0 or 1 from the arrow and WASD keys, like Unity's
                // GetAxisRaw; Unity's GetAxis eases toward those values over several frames.
                case "Horizontal":
                    return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical":
                    return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
                // An unknown axis name gives 0 here, unlike Unity, which throws an
                // ArgumentException saying the axis is not set up.
                default:
                    return 0f;
            }
        }

        public static Touch GetTouch(int index)
        {
            throw new System.ArgumentOutOfRangeException(nameof(index), "Index out of bounds: there is no touch screen.");
        }
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

}
