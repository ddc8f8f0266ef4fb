/*
 * Object container for reusable entity prefabs. It compares items with EntityEqualityComparer and
 * deactivates an item itself when that item raises OnUsed.
 */
using System;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EqualityComparers;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain.Containers
{
    public class ReusableEntityPrefabContainer<T> : BaseObjectContainer<T> 
        where T : MonoBehaviour, IEntity, IReusablePrefab
    { 
        public ReusableEntityPrefabContainer(Func<T> instantiate, Transform container = null) 
        : base(instantiate, container, 
            new EntityEqualityComparer<T>())
        {
        }

        protected override void OnItemInstantiated(T item)
        {
            base.OnItemInstantiated(item);
            
            // Each instance is subscribed once, at creation, so pooled items go on returning
            // themselves every time they raise OnUsed.
            item.OnUsed += ItemOnUsed;
        }

        private void ItemOnUsed(object sender, EventArgs e)
        {
            DeactivateItem(sender as T);
        }
    }
}
