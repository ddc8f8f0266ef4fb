/*
 * Pools plain GameObjects. ActivateItem reuses the oldest freed object or creates one with the
 * caller's factory, and records it as in use; Clear frees every in-use object at once. Freed
 * objects are queued, moved under the holding transform when there is one, and deactivated by the
 * activation mode chosen at construction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace SceneMain.Containers
{
    public class GameObjectContainer
    {
        public GameObjectContainer(
            Transform container,
            GameObjectActivationMode activationMode = GameObjectActivationMode.SettingActive) : this(activationMode)
        {
            _container = container;
        }

        public GameObjectContainer(
            GameObjectActivationMode activationMode = GameObjectActivationMode.SettingActive)
        {
            _activationMode = activationMode;
        }

        public void Clear()
        {
            if (_usedItems.Count == 0)
            {
                return;
            }

            foreach (var item in _usedItems)
            {
                FreeItem(item);
            }
            _usedItems.Clear();
        }

        /// <summary>
        /// Parent handling differs by path: a new object goes under the holding transform only when
        /// no parent is given, a reused one already sits there from FreeItem, and either one is
        /// moved to parent when a parent is given.
        /// </summary>
        public GameObject ActivateItem(Func<GameObject> instantiate, Transform parent = null)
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
                
                if (parent == null && _container != null)
                {
                    ContainerHelper.SetParentSavingTransformLocals(item, _container);
                }
            }
            
            _usedItems.Add(item);
            
            if (parent != null)
            {
                ContainerHelper.SetParentSavingTransformLocals(item, parent);
            }
            
            return item;
        }

        /// <summary>
        /// Without a holding transform, the object keeps its current parent while inactive.
        /// </summary>
        private void FreeItem(GameObject item)
        {
            _freeItems.Enqueue(item);

            if (_container != null)
            {
                ContainerHelper.SetParentSavingTransformLocals(item, _container);
            }

            ContainerHelper.Deactivate(item, _activationMode);
        }

        #region Private Fields

        private readonly Transform _container;
        private readonly GameObjectActivationMode _activationMode;
        /// <summary>
        /// A list, not a set: each ActivateItem call appends once, and Clear frees the whole list.
        /// </summary>
        private readonly List<GameObject> _usedItems = new List<GameObject>();
        private readonly Queue<GameObject> _freeItems = new Queue<GameObject>();

        #endregion
    }
}
