/*
 * Builds an obstacle from its model. The model code is used as the prefab name, and the covered
 * cells are computed from the location, the rotation and the model's cell offsets.
 */
using Bravator.Core.Common;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Obstacles
{
    public class Obstacle : IObstacle
    {
        public Obstacle(ObstacleModel model, Point location, Rotation rotation)
        {
            PrefabName = model.Code;
            Rotation = rotation;
            Cells = ObstacleCellCalculator.GetStructurePartCells(location, rotation, model.CellCount, model.Cells);
        }

        public string PrefabName { get; }
        public Rotation Rotation { get; }
        public Cell[] Cells { get; }
    }
}
