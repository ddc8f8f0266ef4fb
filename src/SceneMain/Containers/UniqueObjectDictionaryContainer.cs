/*
 * Keeps at most one object per id for the container's lifetime. The first activation builds the
 * object with the given factory, and later activations re-enable the same instance. A dictionary
 * holds every created object, and a separate set records which ids are currently active.
 * Deactivation only hides and reparents the object, so nothing is destroyed or shared between ids.
 */
using System;
using System.Collections.Generic;
using SceneMain.Prefabs.Interfaces;
using Utils;
using UnityEngine;

namespace SceneMain.Containers
{
    public class UniqueObjectDictionaryContainer<TId, T>
        where T : class, IEntityPrefabWithGameObject
    {
        private readonly Transform _container;
        private readonly GameObjectActivationMode _activationMode;
  
        private readonly HashSet<TId> _usedItemIds = new HashSet<TId>();
        private readonly Dictionary<TId, T> _items = new Dictionary<TId, T>();

        public UniqueObjectDictionaryContainer(Transform container, 
            GameObjectActivationMode activationMode = GameObjectActivationMode.MoveTransform)
        {
            _container = container;
            _activationMode = activationMode;
        }

        public void Clear()
        {
            if (_usedItemIds.Count > 0)
            {
                foreach (var id in _usedItemIds)
                {
                    DeactivateInner(id);
                }

                // Only the active-id set is emptied; created objects stay in the dictionary for
                // reuse.
                _usedItemIds.Clear();
            }
        }

        public void TryDeactivateItem(TId id)
        {
            if (_usedItemIds.Contains(id))
                Deactivate(id);
        }

        /// <summary>
        /// Calls DeactivateInner without checking the set, so an id that was never created throws
        /// from the dictionary indexer.
        /// </summary>
        public void Deactivate(TId id)
        {
            DeactivateInner(id);
            _usedItemIds.Remove(id);
        }

        private void DeactivateInner(TId id)
        {
            var item = _items[id];
            if (_container != null)
                ContainerHelper.SetParentSavingTransformLocals(item.gameObject, _container);
            else
                item.transform.SetParent(null, false);
            
            ContainerHelper.Deactivate(item.gameObject, _activationMode);
        }

        public T GetOrActivateItem(TId id, Func<T> instantiate, Transform parent = null)
        {
            return ActivateItemInner(id, instantiate, true, parent);
        }
    
        public T ActivateItem(TId id, Func<T> instantiate, Transform parent = null)
        {
            return ActivateItemInner(id, instantiate, false, parent);
        }

        private T ActivateItemInner(TId id, Func<T> instantiate, bool getItemAllowed, Transform parent = null)
        {
            // HashSet.Add returns false for an id that is already active. ActivateItem logs an
            // error in that case and GetOrActivateItem does not, but both go on to return the same
            // object.
            if (!_usedItemIds.Add(id) && !getItemAllowed)
            {
                Debug.LogError($"UniqueObjectDictionaryContainer - ActivateItem: Item with id = {id} is already activated!");
            }
            
            if (_items.TryGetValue(id, out var item))
            { 
                // An object created earlier is re-enabled with the configured activation mode,
                // even if it was already active.
                ContainerHelper.Activate(item.gameObject, _activationMode);
            }
            else
            {
                item = instantiate();
                _items.Add(id, item);
            }

            if (parent != null)
                ContainerHelper.SetParentSavingTransformLocals(item, parent);
            else if (_container != null)
                ContainerHelper.SetParentSavingTransformLocals(item, _container);
    
            return item;
        }
    }
}
