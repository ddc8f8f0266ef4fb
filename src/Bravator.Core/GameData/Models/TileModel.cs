/*
 * Tile definition holding its code, a ground type for each side and the buildings placed on it.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class TileModel
    {
        public string Code { get; set; }
        public GroundType[] Sides { get; set; }
        public List<TileBuildingModel> Buildings { get; set; }
    }
}
