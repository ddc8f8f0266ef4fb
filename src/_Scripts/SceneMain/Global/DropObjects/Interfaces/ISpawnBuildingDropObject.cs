/*
 * Drop target where a building can be spawned; it exposes its Tile and Location and a
 * CanSpawnBuilding check.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Interfaces.DropObjects
{
    public interface ISpawnBuildingDropObject : IEntityPrefab
    {
        Tile Tile { get; }
        Point Location { get; }

        bool CanSpawnBuilding();
    }
}
