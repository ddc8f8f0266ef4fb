/*
 * Adds id lookup to a pooled object container. Items come from the base container's GetItem and go
 * back through FreeItem, while a dictionary records which id each active item is bound to.
 * Activation methods either refuse or reuse an id that is already in the dictionary, and
 * deactivation frees the item before removing its id.
 */
using System;
using Utils;
using System.Collections.Generic;
using Global;
using UnityEngine;

namespace SceneMain.Containers
{
    public abstract class BaseObjectContainerWithId<T, TId> : BaseFreeObjectContainer<T> 
        where T : MonoBehaviour
    {
        private readonly Dictionary<TId, T> _usedItems;
        public Dictionary<TId, T> ActiveItems => _usedItems;

        /// <summary>
        /// A factory-based container always uses MoveTransform activation mode.
        /// </summary>
        protected BaseObjectContainerWithId(Func<T> instantiate, Transform container = null)
            : base( instantiate, GameObjectActivationMode.MoveTransform, container)
        {
            _usedItems = new Dictionary<TId, T>();
        }
        
        protected BaseObjectContainerWithId(GameObjectActivationMode activationMode = GameObjectActivationMode.SettingActive) 
            : base(activationMode)
        {
            _usedItems = new Dictionary<TId, T>();
        }
        
        public void Clear()
        {
            if (_usedItems.Count == 0)
                return;
            
            // Every active item is returned to the pool before the dictionary is emptied.
            foreach (KeyValuePair<TId, T> pair in _usedItems)
            {
                FreeItem(pair.Value);
            }

            _usedItems.Clear();
        }

        public T ActivateItem(TId id)
        {
            // An id that is already active yields default, which is null for this reference type,
            // and no new item is taken.
            if (_usedItems.ContainsKey(id))
                return default;
            
            T item = GetItem();
            _usedItems.Add(id, item);
            return item;
        }

        public bool TryActivateItem(TId id, out T item)
        {
            // When the id is already active, this returns false but still hands back the existing
            // item through out.
            if (_usedItems.TryGetValue(id, out item))
                return false;
            
            item = GetItem();
            _usedItems.Add(id, item);
            
            // The new item is parented under Container, keeping its local transform values.
            if (Container != null)
                ContainerHelper.SetParentSavingTransformLocals(item.gameObject, Container);
            
            return true;
        }

        public T ActivateOrGetItem(TId id, Func<T> instantiate, Lazy<Vector2> position)
        {
            if (_usedItems.TryGetValue(id, out var item))
            {
                return item;
            }
            
            // The Lazy position is only evaluated when a new item has to be created, and an
            // existing item keeps its position.
            return ActivateItemInner(id, instantiate, position.Value);
        }
        
        public T ActivateOrGetItem(TId id, Vector2 position)
        {
            if (!_usedItems.TryGetValue(id, out var item))
            {
                item = ActivateItemInner(id);
            }

            // Unlike the Lazy overload, this also moves an existing item to the given position.
            item.transform.localPosition = position;
            return item;
        }

        public bool TryGetActiveItem(TId id, out T item)
            => _usedItems.TryGetValue(id, out item);
        
        public bool TryDeactivateItem(TId id, out T item)
        {
            if (_usedItems.TryGetValue(id, out item))
            {
                DeactivateItemInner(item, id);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Frees the item first, then drops the id, so the item is back in the pool before it stops
        /// being known.
        /// </summary>
        protected void DeactivateItemInner(T item, TId id)
        {
            FreeItem(item);
            _usedItems.Remove(id);
        }

        private T ActivateItemInner(TId id, Func<T> instantiate, Vector2 position)
        {
            if (_usedItems.ContainsKey(id))
                return default;
            
            T item = GetItem(instantiate);
            _usedItems.Add(id, item);
            item.transform.localPosition = position;
            
            return item;
        }
        
        private T ActivateItemInner(TId id)
        {
            T item = GetItem();
            _usedItems.Add(id, item);
            
            return item;
        }
    }
}
