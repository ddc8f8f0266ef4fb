// Stand-in for Unity's GameObject: a named, activatable holder of components in the Transform hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool KeepOnLoad;
        private bool _activeSelf = true;
        private Transform _transform;
        private int _activeVersion = -1;
        private bool _activeInHierarchy;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, null)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            var rect = components != null && components.Any(t => typeof(RectTransform).IsAssignableFrom(t) || NeedsRect(t));
            _transform = rect ? new RectTransform() : new Transform();
            Attach(_transform);
            EngineLoop.Register(this);
            if (components != null)
            {
                foreach (var type in components)
                {
                    if (!typeof(Transform).IsAssignableFrom(type))
                    {
                        AddComponent(type);
                    }
                }
            }
        }

        internal GameObject(string name, bool rect, bool asset = false)
        {
            this.name = name;
            _transform = rect ? new RectTransform() : new Transform();
            Attach(_transform);
            IsAsset = asset;
            if (!asset)
            {
                EngineLoop.Register(this);
            }
        }

        internal bool IsAsset { get; }

        public static GameObject CreateAsset(string name, bool rect = false)
        {
            return new GameObject(name, rect, true);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (_activeVersion != EngineLoop.HierarchyVersion)
                {
                    var parent = _transform.parent;
                    _activeInHierarchy = _activeSelf && !Destroyed && (parent == null ? !IsAsset : parent.gameObject.activeInHierarchy);
                    _activeVersion = EngineLoop.HierarchyVersion;
                }
                return _activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            var before = activeInHierarchy;
            _activeSelf = value;
            EngineLoop.HierarchyChanged();
            if (before != activeInHierarchy)
            {
                EngineLoop.ActivationChanged(this, !before);
            }
        }

        internal void SetActiveQuiet(bool value)
        {
            _activeSelf = value;
            EngineLoop.HierarchyChanged();
        }

        internal void Attach(Component component)
        {
            component.Owner = this;
            Components.Add(component);
            EngineLoop.Track(component);
        }

        private static bool NeedsRect(Type type)
        {
            return type.GetCustomAttributes<RequireComponent>(true).Any(r => r.Types.Any(t => t != null && typeof(RectTransform).IsAssignableFrom(t)));
        }

        internal void UseRectTransform()
        {
            if (_transform is RectTransform)
            {
                return;
            }
            var old = _transform;
            var rect = new RectTransform();
            rect.Owner = this;
            rect.CopyFrom(old);
            Components[Components.IndexOf(old)] = rect;
            _transform = rect;
            old.Destroyed = true;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (typeof(RectTransform).IsAssignableFrom(componentType))
                {
                    UseRectTransform();
                }
                return _transform;
            }
            if (NeedsRect(componentType))
            {
                UseRectTransform();
            }
            foreach (var require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (var type in require.Types)
                {
                    if (type != null && !typeof(Transform).IsAssignableFrom(type) && GetComponent(type) == null)
                    {
                        AddComponent(type);
                    }
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            EngineLoop.ComponentAdded(component);
            return component;
        }

        private IEnumerable<Component> Alive()
        {
            return Components.Where(c => !c.Destroyed);
        }

        public T GetComponent<T>()
        {
            foreach (var c in Components)
            {
                if (!c.Destroyed && c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in Components)
            {
                if (!c.Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            return Alive().OfType<T>().ToArray();
        }

        internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (var child in _transform.Children.ToList())
            {
                foreach (var go in child.gameObject.SelfAndDescendants(includeInactive))
                {
                    yield return go;
                }
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return SelfAndDescendants(includeInactive).SelectMany(g => g.Alive()).OfType<T>().ToArray();
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = _transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in t.gameObject.Components)
                {
                    if (!c.Destroyed && c is T found)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = _transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in t.gameObject.Components)
                {
                    if (!c.Destroyed && c is T item)
                    {
                        found.Add(item);
                    }
                }
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            var found = false;
            // Unlike Unity, which sends no message to a GameObject that is inactive, this stub
            // calls receivers whether or not the object is active in the hierarchy.
            foreach (var c in Alive().OfType<MonoBehaviour>().ToList())
            {
                var method = EngineLoop.FindMethod(c.GetType(), methodName, 1) ?? EngineLoop.FindMethod(c.GetType(), methodName, 0);
                if (method != null)
                {
                    found = true;
                    EngineLoop.Call(c, method, method.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
