/*
 * Pools MonoBehaviour components for reuse: freed items wait in a FIFO queue, and a request takes
 * the oldest freed item before it creates a new instance through a factory.
 * BaseFreeObjectContainer owns the queue, the optional holding transform and the activation mode.
 * BaseObjectContainer adds a set of handed-out items, so Clear can return all of them at once.
 * ActivateItem goes through GetItem and records the result. DeactivateItem and Clear go through
 * FreeItem, which queues the item, reparents or detaches it and then deactivates it by the chosen
 * mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace SceneMain.Containers
{
    public abstract class BaseFreeObjectContainer<T> where T : MonoBehaviour
    {
        private readonly Transform _container;
        private readonly Func<T> _instantiate;
        private readonly GameObjectActivationMode _activationMode;
        /// <summary>
        /// Items here are inactive and ready for reuse; the queue order means the item freed
        /// earliest is handed out first.
        /// </summary>
        private readonly Queue<T> _freeItems;

        protected Transform Container => _container;

        /// <summary>
        /// Chains to the mode-only constructor, so the queue exists and the mode is SettingActive
        /// before the holding transform is stored.
        /// </summary>
        protected BaseFreeObjectContainer(Transform container) : this(GameObjectActivationMode.SettingActive)
        {
            _container = container;
        }

        protected BaseFreeObjectContainer(GameObjectActivationMode activationMode)
        {
            _freeItems = new Queue<T>();
            _activationMode = activationMode;
        }
        
        protected BaseFreeObjectContainer(Func<T> instantiate, GameObjectActivationMode activationMode, Transform container) : this(activationMode)
        {
            _instantiate = instantiate;
            _container = container;
        }

        protected T GetItem()
        {
            return GetItem(_instantiate);
        }

        /// <summary>
        /// A reused item is reactivated by the stored mode. A fresh item skips activation and goes
        /// through the OnItemInstantiated hook instead, so subclasses can set up new instances
        /// there only.
        /// </summary>
        protected T GetItem(Func<T> instantiate)
        {
            T item;
            if (_freeItems.Count > 0)
            {
                item = _freeItems.Dequeue();
                ContainerHelper.Activate(item.gameObject, _activationMode);
            }
            else
            {
                item = instantiate();
                OnItemInstantiated(item);
            }

            return item;
        }
        
        protected virtual void OnItemInstantiated(T item) { }

        /// <summary>
        /// The item is queued first, then reparented, then deactivated. With no holding transform
        /// it is detached to the scene root with worldPositionStays false, so its local values
        /// become its world values.
        /// </summary>
        protected void FreeItem(T item)
        {
            _freeItems.Enqueue(item);

            if (_container != null)
            {
                ContainerHelper.SetParentSavingTransformLocals(item.gameObject, _container);
            }
            else
            {
                item.transform.SetParent(null, false);
            }
            ContainerHelper.Deactivate(item.gameObject, _activationMode);
        }
    }
    
    public abstract class BaseObjectContainer<T> : BaseFreeObjectContainer<T> where T : MonoBehaviour
    {
        /// <summary>
        /// Tracks the items currently handed out. The optional comparer decides what counts as the
        /// same item, and a null comparer falls back to default equality.
        /// </summary>
        private readonly HashSet<T> _usedItems;

        protected BaseObjectContainer(Transform container, IEqualityComparer<T> comparer = null) : base(container)
        {
            _usedItems = new HashSet<T>(comparer);
        }
        
        /// <summary>
        /// Unlike the other constructors, this one fixes the activation mode to MoveTransform.
        /// </summary>
        protected BaseObjectContainer(Func<T> instantiate, Transform container, IEqualityComparer<T> comparer = null) : base(instantiate, GameObjectActivationMode.MoveTransform, container)
        {
            _usedItems = new HashSet<T>(comparer);
        }
        
        protected BaseObjectContainer(GameObjectActivationMode activationMode = GameObjectActivationMode.SettingActive, IEqualityComparer<T> comparer = null) : base(activationMode)
        {
            _usedItems = new HashSet<T>(comparer);
        }

        public void Clear()
        {
            if (_usedItems.Count == 0)
            {
                return;
            }

            // FreeItem does not touch _usedItems, so freeing while iterating the set is allowed;
            // the set is emptied only after the loop.
            foreach (var item in _usedItems)
            {
                FreeItem(item);
            }
            _usedItems.Clear();
        }

        /// <summary>
        /// New and reused items are both moved under the holding transform when there is one;
        /// otherwise a new item keeps whatever parent its factory gave it.
        /// </summary>
        public T ActivateItem()
        {
            T result = GetItem();
            _usedItems.Add(result);
            
            if (Container != null)
            {
                ContainerHelper.SetParentSavingTransformLocals(result.gameObject, Container);
            }

            return result;
        }

        /// <summary>
        /// With a null parent the item ends up under the holding transform, as with the
        /// parameterless overload.
        /// </summary>
        public T ActivateItem(Transform parent)
        {
            T result = ActivateItem();
            UpdateParent(result, parent);
            
            return result;
        }
        
        /// <summary>
        /// Uses the given factory instead of the stored one for a fresh instance. With a null
        /// parent the item goes under the holding transform if there is one; otherwise it keeps its
        /// current parent.
        /// </summary>
        public T ActivateItem(Func<T> instantiate, Transform parent = null)
        {
            T result = ActivateItemInner(instantiate);
            UpdateParent(result, parent);
            
            return result;
        }

        public void DeactivateItem(T item)
        {
            FreeItem(item);
            _usedItems.Remove(item);
        }

        private T ActivateItemInner(Func<T> instantiate)
        {
            T item = GetItem(instantiate);
            _usedItems.Add(item);

            return item;
        }
        
        private void UpdateParent(T item, Transform parent)
        {
            if (parent != null)
            {
                ContainerHelper.SetParentSavingTransformLocals(item.gameObject, parent);
            }
            else if (Container != null)
            {
                ContainerHelper.SetParentSavingTransformLocals(item.gameObject, Container);
            }
        }
    }
}
