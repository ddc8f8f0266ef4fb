/*
 * Records which building sits on a tile, its prefab code and its rotation.
 */
using Bravator.Core.Extensions;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain
{
    public class TileBuilding
    {
        public TileBuilding(TileBuildingModel model, Rotation tileRotation)
        {
            BuildingCode = model.BuildingCode;
            BuildingPrefabCode = model.BuildingPrefabCode;
            // The model's own rotation is turned by the tile's rotation.
            Rotation = model.Rotation.Rotate((int)tileRotation);
        }

        public TileBuilding(IBuildingModel buildingModel, Rotation rotation)
        {
            // Code and prefab are null when no model is given, and the code is also null when the
            // model isn't string-keyed; the rotation is used as given.
            BuildingCode = (buildingModel as IBuildingModel<string>)?.Code;
            BuildingPrefabCode = buildingModel?.GetBuildingPrefabModel(null)?.Code;
            Rotation = rotation;
        }

        public string BuildingCode { get; }
        public string BuildingPrefabCode { get; }
        public Rotation Rotation { get; }
    }
}
