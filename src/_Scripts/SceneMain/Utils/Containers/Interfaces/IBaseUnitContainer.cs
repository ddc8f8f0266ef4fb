/*
 * Factory contract that creates a unit prefab of type T for a domain unit at a world position and
 * initializes it.
 */
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain.Containers
{
    public interface IBaseUnitContainer<T> where T : class, IEntityPrefab
    {
        T CreateAndInit(IUnit unit, Vector3 position);
    }
}
