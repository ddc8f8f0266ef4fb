/*
 * Obstacle shape, holding its code, a cell count and the list of cells it covers.
 */
using System.Collections.Generic;
using Bravator.Core.Common;

namespace Bravator.Core.GameData.Models
{
    public class ObstacleModel
    {
        public string Code { get; set; }
        public int CellCount { get; set; }
        public List<Cell> Cells { get; set; }
    }
}
