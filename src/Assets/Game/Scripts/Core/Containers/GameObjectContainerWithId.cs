/*
 * Pools GameObjects under ids chosen by the caller: each id maps to at most one active object, and
 * freed objects go to a shared queue from which any id can take them. Activation reuses the oldest
 * freed object or calls the given factory, then records it under the id. Deactivation by id queues
 * the object, moves it under the holding transform if one is set, and deactivates it by the
 * activation mode. The Try methods check the id first, while ActivateItem assumes the id is
 * unused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace SceneMain.Containers
{
    public class GameObjectContainerWithId<T>
    {
        public GameObjectContainerWithId(Transform container)
        {
            _container = container;
        }

        public GameObjectContainerWithId(
            GameObjectActivationMode activationMode = GameObjectActivationMode.SettingActive)
        {
            _activationMode = activationMode;
        }

        /// <summary>
        /// Returns the live key collection, so it reflects later activations and deactivations;
        /// changing the container while enumerating it throws.
        /// </summary>
        public IEnumerable<T> GetKeys()
        {
            return _usedItems.Keys;
        }
        
        public void Clear()
        {
            if (_usedItems.Count == 0)
            {
                return;
            }

            foreach (var item in _usedItems.Values)
            {
                FreeItem(item);
            }
            _usedItems.Clear();
        }

        /// <summary>
        /// Returns false with a null item when the id is already active, and leaves the existing
        /// object untouched.
        /// </summary>
        public bool TryActivateItem(T id, Func<GameObject> func, out GameObject item, Transform parent)
        {
            if (_usedItems.ContainsKey(id))
            {
                item = null;
                return false;
            }

            item = ActivateItem(id, func, parent);

            return true;
        }

        /// <summary>
        /// Unlike the other overloads, this one never reparents. The position is applied relative
        /// to the object's current parent: the holding transform for a reused object, or wherever
        /// the factory put a new one.
        /// </summary>
        public void TryActivateItem(T id, Func<GameObject> instantiate, Vector3 position)
        {
            if (_usedItems.ContainsKey(id))
            {
                return;
            }

            GameObject item = ActivateItemInner(id, instantiate);
            item.transform.localPosition = position;
        }

        public GameObject ActivateItem(T id, Func<GameObject> instantiate, Transform parent = null)
        {
            // ActivateItemInner throws ArgumentException for an id that is already active, so use
            // TryActivateItem when that can happen.
            GameObject item = ActivateItemInner(id, instantiate);

            if (parent != null)
            {
                SetParentSavingTransformLocals(item, parent);
            }
            else if (_container != null)
            {
                SetParentSavingTransformLocals(item, _container);
            }

            return item;
        }

        private GameObject ActivateItemInner(T id, Func<GameObject> instantiate)
        {
            GameObject item;

            if (_freeItems.Count > 0)
            {
                item = _freeItems.Dequeue();
                ContainerHelper.Activate(item, _activationMode);
            }
            else
            {
                item = instantiate();
            }

            _usedItems.Add(id, item);

            return item;
        }

        /// <summary>
        /// SetParent keeps the world pose by default and rewrites the locals, so the saved locals
        /// are restored afterwards. For example, an object at local (1,0,0) under a parent at
        /// (10,0,0) ends at world (1,0,0) under a new parent at the origin.
        /// </summary>
        private static void SetParentSavingTransformLocals(GameObject item, Transform parent)
        {
            var localPosition = item.transform.localPosition;
            var localRotation = item.transform.localRotation;
            var localScale = item.transform.localScale;

            item.transform.SetParent(parent);
            item.transform.localPosition = localPosition;
            item.transform.localRotation = localRotation;
            item.transform.localScale = localScale;
        }

        /// <summary>
        /// Logs an error instead of throwing when the id is not active.
        /// </summary>
        public void DeactivateItem(T id)
        {
            if (!TryDeactivateItem(id))
            {
                Debug.LogError($"Unable to DeactivateItem. Item with id = {id} not found!");
            }
        }

        public bool TryDeactivateItem(T id)
        {
            // The object is freed before its entry is removed, and after that any id can reuse it.
            if (_usedItems.TryGetValue(id, out var item))
            {
                FreeItem(item);
                _usedItems.Remove(id);

                return true;
            }

            return false;
        }
        
        public bool HasKey(T id)
        {
            return _usedItems.ContainsKey(id);
        }

        /// <summary>
        /// Without a holding transform, the object stays under its current parent while inactive.
        /// </summary>
        private void FreeItem(GameObject item)
        {
            _freeItems.Enqueue(item);

            if (_container != null)
            {
                SetParentSavingTransformLocals(item, _container);
            }
            
            ContainerHelper.Deactivate(item, _activationMode);
        }

        #region Private Fields

        private readonly Transform _container;
        private readonly GameObjectActivationMode _activationMode;
        private readonly Dictionary<T, GameObject> _usedItems = new Dictionary<T, GameObject>();
        private readonly Queue<GameObject> _freeItems = new Queue<GameObject>();

        #endregion
    }
}
