/*
 * Building prefab with a game object that exposes its domain building.
 */
using Bravator.Core.Domain.Interfaces;
using UnityEngine;

namespace SceneMain.Prefabs.Interfaces
{
    public interface IBuildingPrefab : IEntityPrefabWithGameObject
    {
        IBuilding Building { get; }
    }
}
