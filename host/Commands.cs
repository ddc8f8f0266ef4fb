using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    // The host's commands, one a line: frames N, call Type.Method [args], key KeyCode, click X Y, gui Text, show, quit.
    // `call Type[Shown].Method` calls it on the active Type whose objects show that text or image (one hand card of several),
    // or whose object has that name (`call Slider[MusicVolumeSlider].set_value 0.5`).
    // `click Name` (or `click Parent/Name`) clicks the active object of that name, as a click on the button it shows;
    // `click Name[Shown]/Child` the Child of the Name whose objects show that text or image.
    // `key KeyCode N` holds the key N frames; a camera shows where it looks and its size.
    // The mouse: `press X Y` holds the left button down at a screen point, `move X Y [N]` moves it there in N frames,
    // `release` lets the button go (a press on a hand card, a move and a release drag it); `press Name` and `move Name [N]`
    // aim at where that UI object is shown, and the pointer stays on the object pressed until the release; `scroll N` turns
    // the wheel N notches; `hover Name` points at the active UI object of that name (the pointer enters it) and `hover`
    // alone leaves it. `type Text` types into the IMGUI text field.
    // `until Type[Shown] command` runs the command (up to 100 times, each followed by 30 frames, as the hand is dealt) until
    // such an active component is there, as a user redraws until the card is dealt; `show Name` shows only that object;
    // a line starting with # is a comment.
    public static class Commands
    {
        private static GameObject _pinned;

        public static bool Run(string line, TextWriter output)
        {
            var parts = Split(line);
            if (parts.Count == 0 || parts[0].StartsWith("#"))
            {
                return true;
            }
            var args = parts.Skip(1).ToList();
            switch (parts[0])
            {
                case "frames":
                    var count = int.Parse(args[0], CultureInfo.InvariantCulture);
                    for (var i = 0; i < count && !Application.QuitRequested; i++)
                    {
                        EngineLoop.Frame();
                    }
                    break;
                case "call":
                    Call(args[0], args.Skip(1).ToList());
                    break;
                case "key":
                    var held = args.Count > 1 ? int.Parse(args[1], CultureInfo.InvariantCulture) : 1;
                    for (var i = 0; i < held; i++)
                    {
                        Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
                        EngineLoop.Frame();
                    }
                    break;
                case "click":
                    if (args.Count == 1)
                    {
                        ClickObject(args[0], output);
                    }
                    else
                    {
                        // The pointer is at the point a frame before its button goes down, as a user's mouse is.
                        Input.MoveMouse(Point(args, 0));
                        EngineLoop.Frame();
                        Input.Click(Point(args, 0));
                    }
                    EngineLoop.Frames(2);
                    break;
                case "press":
                    if (Aim(args, "press", output, out var pressed, out _, out var pinned))
                    {
                        Press(pressed, pinned);
                    }
                    break;
                case "move":
                    var from = Input.mousePosition;
                    if (!Aim(args, "move", output, out var to, out var next, out _))
                    {
                        break;
                    }
                    var steps = args.Count > next ? int.Parse(args[next], CultureInfo.InvariantCulture) : 1;
                    for (var i = 1; i <= steps; i++)
                    {
                        Input.MoveMouse(Vector3.Lerp(from, to, (float)i / steps));
                        EngineLoop.Frame();
                    }
                    break;
                case "release":
                    Input.ReleaseMouseButton(0);
                    if (_pinned != null)
                    {
                        UnityEngine.EventSystems.StandaloneInputModule.PointedObject = _pinned = null;
                    }
                    EngineLoop.Frame();
                    break;
                case "scroll":
                    Input.Scroll(float.Parse(args[0], CultureInfo.InvariantCulture));
                    EngineLoop.Frame();
                    break;
                case "hover":
                    var pointed = args.Count > 0 ? FindActiveObject(args[0]) : null;
                    if (args.Count > 0 && pointed == null)
                    {
                        output.WriteLine("hover: no active object " + args[0]);
                    }
                    UnityEngine.EventSystems.StandaloneInputModule.PointedObject = pointed;
                    EngineLoop.Frame();
                    break;
                case "type":
                    GUI.Type(string.Join(" ", args));
                    EngineLoop.Frame();
                    break;
                case "gui":
                    var text = string.Join(" ", args);
                    GUI.ClickButton(text);
                    EngineLoop.Frame();
                    if (!GUI.ShownButtons.Contains(text))
                    {
                        output.WriteLine("gui: no button \"" + text + "\" was shown");
                    }
                    break;
                case "show":
                    output.Write(args.Count > 0 ? ShowNamed(args[0], output) : Show());
                    break;
                case "until":
                    var rest = line.Trim().Substring("until".Length).TrimStart();
                    var open = rest.IndexOf('[');
                    var end = open >= 0 && open < rest.IndexOf(' ') ? rest.IndexOf(']') + 1 : rest.IndexOf(' ');
                    var wanted = rest.Substring(0, end);
                    var command = rest.Substring(end).Trim();
                    for (var i = 0; FindActive(wanted) == null; i++)
                    {
                        if (i == 100 || !Run(command, output))
                        {
                            output.WriteLine("until: no active " + wanted + " after " + i + " times " + command);
                            break;
                        }
                        EngineLoop.Frames(30);
                    }
                    break;
                case "quit":
                    return false;
                default:
                    output.WriteLine("Unknown command: " + line);
                    break;
            }
            return !Application.QuitRequested;
        }

        private static Vector3 Point(IList<string> args, int index)
        {
            return new Vector3(float.Parse(args[index], CultureInfo.InvariantCulture), float.Parse(args[index + 1], CultureInfo.InvariantCulture), 0f);
        }

        // X Y, or Name: where that UI object is shown.
        private static bool Aim(IList<string> args, string command, TextWriter output, out Vector3 point, out int next, out GameObject target)
        {
            next = 2;
            point = Vector3.zero;
            target = null;
            if (float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _))
            {
                point = Point(args, 0);
                return true;
            }
            next = 1;
            target = FindActiveObject(args[0]);
            if (target == null)
            {
                output.WriteLine(command + ": no active object " + args[0]);
                return false;
            }
            point = ScreenPoint(target);
            return true;
        }

        // Where a UI object is shown: its position, through its root canvas's camera when it has one.
        private static Vector3 ScreenPoint(GameObject target)
        {
            var canvas = target.GetComponentsInParent<Canvas>(true).LastOrDefault();
            return canvas != null && canvas.worldCamera != null ? canvas.worldCamera.WorldToScreenPoint(target.transform.position) : target.transform.position;
        }

        public static void Press(GameObject target)
        {
            Press(ScreenPoint(target), target);
        }

        // The button goes down a frame after the pointer is at the point, as a user's does; on an object the pointer stays until
        // the release, as a user's mouse stays on the card it drags.
        private static void Press(Vector3 point, GameObject pinned)
        {
            if (pinned != null)
            {
                UnityEngine.EventSystems.StandaloneInputModule.PointedObject = _pinned = pinned;
            }
            Input.MoveMouse(point);
            EngineLoop.Frame();
            Input.HoldMouseButton(0);
            EngineLoop.Frame();
        }

        private static List<string> Split(string line)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            var quoted = false;
            var any = false;
            foreach (var ch in line.Trim())
            {
                if (ch == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(ch) && !quoted)
                {
                    if (any)
                    {
                        parts.Add(current.ToString());
                    }
                    current.Clear();
                    any = false;
                }
                else
                {
                    current.Append(ch);
                    any = true;
                }
            }
            if (any)
            {
                parts.Add(current.ToString());
            }
            return parts;
        }

        // Name[Shown]/Child: the Child of the first active Name whose objects show that text or image (one card of several).
        public static GameObject FindActiveObject(string path)
        {
            var open = path.IndexOf('[');
            if (open < 0)
            {
                return EngineLoop.AllObjects().Where(g => g.activeInHierarchy).FirstOrDefault(g => PathOf(g).EndsWith("/" + path));
            }
            var close = path.IndexOf(']', open);
            var shown = path.Substring(open + 1, close - open - 1);
            var rest = path.Substring(close + 1);
            return EngineLoop.AllObjects().Where(g => g.activeInHierarchy && PathOf(g).EndsWith("/" + path.Substring(0, open)) && Shows(g, shown))
                .Select(g => Below(g, rest)).FirstOrDefault(g => g != null);
        }

        private static GameObject Below(GameObject holder, string rest)
        {
            return EngineLoop.AllObjects().FirstOrDefault(c => c.activeInHierarchy && PathOf(c).EndsWith(rest) && Within(c.transform, holder.transform));
        }

        private static bool Within(Transform child, Transform holder)
        {
            for (; child != null; child = child.parent)
            {
                if (child == holder)
                {
                    return true;
                }
            }
            return false;
        }

        private static string PathOf(GameObject go)
        {
            var path = "";
            for (var t = go.transform; t != null; t = t.parent)
            {
                path = "/" + t.gameObject.name + path;
            }
            return path;
        }

        private static void ClickObject(string path, TextWriter output)
        {
            var target = FindActiveObject(path);
            if (target == null)
            {
                output.WriteLine("click: no active object " + path);
                return;
            }
            var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { button = UnityEngine.EventSystems.PointerEventData.InputButton.Left };
            UnityEngine.EventSystems.ExecuteEvents.ExecuteHierarchy(target, data, UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
        }

        // Type or Type[Shown].
        private static Component FindActive(string wanted)
        {
            var shown = wanted.EndsWith("]") ? wanted.Substring(wanted.IndexOf('[') + 1).TrimEnd(']') : null;
            return FindActive(shown != null ? wanted.Substring(0, wanted.IndexOf('[')) : wanted, shown);
        }

        public static Component FindActive(string typeName, string shown = null)
        {
            return EngineLoop.AllObjects()
                .Where(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Component>())
                .FirstOrDefault(c => Named(c.GetType(), typeName) && (!(c is Behaviour b) || b.enabled)
                    && (shown == null || Shows(c.gameObject, shown) || PathOf(c.gameObject).EndsWith("/" + shown)));
        }

        private static bool Shows(GameObject go, string shown)
        {
            return go.GetComponents<Component>().Any(c => Read(c, "text") as string == shown || (Read(c, "sprite") as Sprite)?.name == shown)
                || go.transform.Cast<Transform>().Any(child => Shows(child.gameObject, shown));
        }

        private static bool Named(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                if (type.Name == name || type.FullName == name)
                {
                    return true;
                }
            }
            return false;
        }

        public static object Call(string target, IList<string> args)
        {
            var dot = target.LastIndexOf('.');
            var typeName = target.Substring(0, dot);
            var methodName = target.Substring(dot + 1);
            var component = FindActive(typeName);
            if (component == null)
            {
                Debug.LogError("call: no active component " + target);
                return null;
            }
            var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == methodName && args.Count <= m.GetParameters().Length
                    && m.GetParameters().Skip(args.Count).All(p => p.IsOptional));
            if (method == null)
            {
                Debug.LogError("call: no public method " + methodName + " with " + args.Count + " arguments on " + typeName);
                return null;
            }
            var parameters = method.GetParameters();
            var values = parameters.Select((p, i) => i < args.Count ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            try
            {
                return method.Invoke(component, values);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static object Convert(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(Guid))
            {
                return Guid.Parse(text);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static string ShowNamed(string path, TextWriter output)
        {
            var sb = new StringBuilder();
            var target = FindActiveObject(path);
            if (target == null)
            {
                output.WriteLine("show: no active object " + path);
                return "";
            }
            ShowObject(target, 0, sb);
            return sb.ToString();
        }

        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (var root in EngineLoop.Roots().Where(r => r.activeInHierarchy && r.hideFlags != HideFlags.HideInHierarchy))
            {
                ShowObject(root, 0, sb);
            }
            return sb.ToString();
        }

        private static void ShowObject(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            foreach (var component in go.GetComponents<Component>())
            {
                if (component is Behaviour b && !b.enabled || Read(component, "enabled") is false)
                {
                    continue;
                }
                if (component is Camera camera)
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, " [view: ({0:F1}, {1:F1}) size {2:F1}]", camera.transform.position.x, camera.transform.position.y, camera.orthographicSize));
                }
                if (Read(component, "text") is string text)
                {
                    sb.Append(" [text: \"").Append(text.Replace("\n", "\\n")).Append("\"]");
                }
                if (component.GetType().GetProperty("sprite")?.PropertyType == typeof(Sprite))
                {
                    var sprite = Read(component, "sprite") as Sprite;
                    sb.Append(" [image: ").Append(sprite != null ? sprite.name : "none").Append(']');
                }
                if (component is UnityEngine.UI.Toggle toggle)
                {
                    sb.Append(toggle.isOn ? " [on]" : " [off]");
                }
                if (component is UnityEngine.UI.Slider slider)
                {
                    sb.Append(" [value: ").Append(slider.value.ToString(CultureInfo.InvariantCulture)).Append(']');
                }
                if (component is TMPro.TMP_Dropdown dropdown && dropdown.value < dropdown.options.Count)
                {
                    sb.Append(" [option: \"").Append(dropdown.options[dropdown.value].text).Append("\"]");
                }
            }
            sb.AppendLine();
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf && child.localPosition != Utils.ContainerHelper.HiddenPosition)
                {
                    ShowObject(child.gameObject, depth + 1, sb);
                }
            }
        }

        private static object Read(Component component, string property)
        {
            var info = component.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.Public);
            return info != null && info.GetIndexParameters().Length == 0 ? info.GetValue(component) : null;
        }
    }
}
