/*
 * Object container limited to MonoBehaviour entities, optionally parented under a given transform;
 * all pooling comes from BaseObjectContainer.
 */
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Interfaces;
using Utils;
using UnityEngine;

namespace SceneMain.Containers
{
    public class EntityPrefabContainer<T> : BaseObjectContainer<T> 
        where T : MonoBehaviour, IEntity 
    { 
        public EntityPrefabContainer(Transform container = null) 
        : base(container)
        {
        }
    }
}
