/*
 * Id-keyed container whose items free themselves. Each new item is subscribed to OnUsed, and the
 * handler deactivates the sender under its ReusableId.
 */
using System;
using Global;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain.Containers
{
    public class ReusableEntityPrefabContainerWithId<T, TId> : BaseObjectContainerWithId<T, TId>
        where T : EntityPrefab, IReusablePrefabWithId<TId>
    {
        public ReusableEntityPrefabContainerWithId(Func<T> instantiate, Transform container = null) 
            : base(instantiate, container)
        {
        }

        private void DeactivateItem(object sender, EventArgs e)
        {
            var prefab = sender as T;
            // Only acts if the sender is a T and its ReusableId is still active; otherwise the
            // event is ignored.
            if (prefab != null && TryGetActiveItem(prefab.ReusableId, out var item))
                DeactivateItemInner(prefab, prefab.ReusableId);
        }

        protected override void OnItemInstantiated(T item)
        {
            base.OnItemInstantiated(item);
            
            item.OnUsed += DeactivateItem;
        }
    }
}
