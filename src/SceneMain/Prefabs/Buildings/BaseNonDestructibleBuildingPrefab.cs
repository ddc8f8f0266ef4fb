/*
 * A building prefab that ignores normal destruction and only logs a warning. A forced destroy
 * hands the building's entity id to the building controller.
 */
using Bravator.Core.Domain.Interfaces;
using UnityEngine;

namespace SceneMain.Prefabs.Buildings
{
    public abstract class BaseNonDestructibleBuildingPrefab : BaseBuildingPrefab
    {
        public override void OnDestroyed()
        {
            Debug.LogWarning($"{nameof(BaseNonDestructibleBuildingPrefab)} - OnDestroyed: NotSupported for {gameObject.name}!");
        }

        public override void OnForceDestroyed()
        {
            // The cast to IEntity gives access to Id.
            MainController.Instance.BuildingController.DestroyBuilding(((IEntity)Building).Id);
        }
    }
}
