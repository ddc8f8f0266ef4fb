/*
 * Resolves prefab names for buildings and builds the TileBuilding used when summoning. A tile
 * building's own prefab code wins over the model code.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.Domain.Extensions
{
    public static class BuildingExtensions
    {
        public static string GetBuildingDefaultPrefabName(this IBuilding building)
        {
            // Yields null when the model is not an IBuildingModel<string>, because the as cast
            // gives null and ?. stops there.
            return (building.BuildingModel as IBuildingModel<string>)?.Code;
        }

        public static string GetBuildingPrefabName(this ITileBuilding building)
        {
            // Falls back to the model's code both when TileBuilding is null and when its
            // BuildingPrefabCode is null.
            return building.TileBuilding?.BuildingPrefabCode ?? building.GetBuildingDefaultPrefabName();
        }

        public static TileBuilding GenerateTileBuildingToSummon(this IBuildingModel buildingModel, Point location, IMissionDataManager missionDataManager)
        {
            // Copies the rotation of a tile already at the location; an empty location gives
            // Rotation0.
            var rotation = missionDataManager.Tiles.TryGetValue(location, out var tile) ? tile.Rotation : Rotation.Rotation0;
            return new TileBuilding(buildingModel, rotation);
        }
    }
}
