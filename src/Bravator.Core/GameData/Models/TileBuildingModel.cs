/*
 * Places a building on a tile by building code, prefab code and rotation.
 */
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.GameData.Models
{
    public class TileBuildingModel
    {
        public string BuildingCode { get; set; }
        public string BuildingPrefabCode { get; set; }
        public Rotation Rotation { get; set; }

        /// <summary>
        /// Resolves the building through the manager passed in rather than the global singleton, so
        /// the manager must not be null.
        /// </summary>
        public IBuildingModel GetBuildingModel(IGameDataManager gameDataManager)
        {
            return gameDataManager.Buildings.GetItem(BuildingCode);
        }
    }
}
