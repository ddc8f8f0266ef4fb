/*
 * Data record that pairs a building prefab code with an obstacle code and an obstacle rotation
 * index.
 */
namespace Bravator.Core.GameData.Models
{
    public class BuildingPrefabModel
    {
        public string Code { get; set; }
        public string ObstacleCode { get; set; }
        public int ObstacleRotationIndex { get; set; }
    }
}
