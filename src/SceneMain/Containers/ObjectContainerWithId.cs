/*
 * Pools prefab objects in a free queue and binds each active one to an id in a dictionary.
 * ActivateItem takes the oldest free item and re-enables it, or builds a new one with the supplied
 * factory, then parents it. Freeing queues the item, moves it back under the container and
 * disables it. Free items carry no id, so a reused object may have served a different id before.
 */
using SceneMain.Prefabs.Interfaces;
using Utils;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SceneMain.Containers
{
    /// <summary>
    /// Хранит чем-либо уникальным определенные объекты <br/> 
    /// Итемы берутся из фабрики.
    /// По окончании использования - возвращаются в контейнер
    /// </summary>
    public class ObjectContainerWithId<TId, T>
        where T : class, IEntityPrefabWithGameObject
    {
        private readonly Transform _container;
        private readonly Dictionary<TId, T> _usedItems = new Dictionary<TId, T>();
        private readonly Queue<T> _freeItems = new Queue<T>();

        public ObjectContainerWithId(Transform container)
        {
            _container = container;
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
        /// Checks the id first, so the dictionary Add in ActivateItem cannot throw through this
        /// path.
        /// </summary>
        public bool TryActivateItem(TId id, Func<T> instantiate, out T item, Transform parent = null)
        {
            if (_usedItems.ContainsKey(id))
            {
                item = null;
                return false;
            }
           
            item = ActivateItem(id, instantiate, parent);
            return true;
        }

        public T ActivateItem(TId id, Func<T> instantiate, Transform parent = null)
        {
            T item;
            // Items taken from the queue were disabled by FreeItem, so they are switched back on;
            // new items are left as the factory returns them.
            if (_freeItems.Count > 0)
            {
                item = _freeItems.Dequeue();
                _usedItems.Add(id, item);
                item.gameObject.SetActive(true);
            }
            else
            {
                item = instantiate();
                _usedItems.Add(id, item);
            }

            // A parent passed in wins over the container; with neither, the item keeps its current
            // parent.
            if (parent != null)
                ContainerHelper.SetParentSavingTransformLocals(item, parent);
            else if (_container != null)
                ContainerHelper.SetParentSavingTransformLocals(item, _container);

            return item;
        }

        public bool TryGetActiveItemById(TId id, out T item)
        {
            return _usedItems.TryGetValue(id, out item);
        }

        public bool TryDeactivateItem(TId id)
        {
            if (_usedItems.TryGetValue(id, out var item))
            {
                FreeItem(item);
                _usedItems.Remove(id);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike TryDeactivateItem, an unknown id throws KeyNotFoundException from the indexer.
        /// </summary>
        public void DeactivateItem(TId id)
        {
            FreeItem(_usedItems[id]);
            _usedItems.Remove(id);
        }
        
        private void FreeItem(T item)
        {
            _freeItems.Enqueue(item);
            
            if (_container != null)
            {
                ContainerHelper.SetParentSavingTransformLocals(item, _container);
            }
            
            item.gameObject.SetActive(false);
        }
    }
}
