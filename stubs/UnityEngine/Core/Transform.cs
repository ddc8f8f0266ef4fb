// Stand-in for Unity's Transform: the hierarchy, with position, rotation and scale composed through parents.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        internal Transform()
        {
        }

        internal virtual void CopyLocal(Transform other)
        {
            _localPosition = other._localPosition;
            _localRotation = other._localRotation;
            _localScale = other._localScale;
        }

        internal void AttachQuiet(Transform parent)
        {
            _parent = parent;
            parent.Children.Add(this);
            EngineLoop.HierarchyChanged();
        }

        internal void CopyFrom(Transform other)
        {
            CopyLocal(other);
            _parent = other._parent;
            if (_parent != null)
            {
                _parent.Children[_parent.Children.IndexOf(other)] = this;
            }
            Children.AddRange(other.Children);
            foreach (var child in Children)
            {
                child._parent = this;
            }
            EngineLoop.HierarchyChanged();
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        internal Transform Root
        {
            get { return _parent == null ? this : _parent.Root; }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set
            {
                _localPosition = value;
            }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set
            {
                _localRotation = value;
            }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set
            {
                _localScale = value;
            }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        internal Vector3 LossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.LossyScale, _localScale); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = _localPosition + _localRotation * Vector3.Scale(_localScale, point);
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = _parent == null ? point : _parent.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(_localRotation) * (p - _localPosition), _localScale);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
        {
            Translate(new Vector3(x, y, z), relativeTo);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent || ReferenceEquals(parent, this))
            {
                return;
            }
            var wasActive = gameObject.activeInHierarchy;
            var pos = position;
            var rot = rotation;
            var scale = LossyScale;
            _parent?.Children.Remove(this);
            _parent = parent;
            _parent?.Children.Add(this);
            EngineLoop.HierarchyChanged();
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = _parent == null ? scale : Divide(scale, _parent.LossyScale);
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                EngineLoop.ActivationChanged(gameObject, !wasActive);
            }
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list, where Unity
        /// throws UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public Transform Find(string n)
        {
            var parts = n.Split('/', 2);
            var child = Children.FirstOrDefault(c => c.name == parts[0]);
            return child == null || parts.Length == 1 ? child : child.Find(parts[1]);
        }

        private List<Transform> Siblings()
        {
            return _parent != null ? _parent.Children : null;
        }

        public int GetSiblingIndex()
        {
            return _parent != null ? _parent.Children.IndexOf(this) : EngineLoop.RootIndex(gameObject);
        }

        public void SetSiblingIndex(int index)
        {
            var siblings = Siblings();
            if (siblings == null)
            {
                EngineLoop.SetRootIndex(gameObject, index);
                return;
            }
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>
        /// Enumerates a copy of the children taken at the start, so reparenting children during a
        /// foreach still visits each one; Unity's enumerator reads childCount and GetChild live and
        /// can skip them.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return Children.ToList().GetEnumerator();
        }
    }

    public enum Space
    {
        World,
        Self
    }
}
