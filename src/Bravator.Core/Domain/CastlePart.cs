/*
 * A building piece of a castle that remembers which castle sides it faces and the castle it
 * belongs to, which Castle.AddPart sets.
 */
using Bravator.Core.Common;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.Domain
{
    public class CastlePart : BaseBuilding
    {
        public CastlePart(IBuildingModel buildingModel, Point location, TileBuilding tileBuilding, Direction[] castleSides, bool isMainBuilding = false)
            : base(buildingModel, location, tileBuilding)
        {
            CastleSides = castleSides;
            // Only the main building gets the main-building tag; otherwise Tags is left untouched
            // here.
            if (isMainBuilding)
            {
                Tags = new[] { BuildingCastle.MainBuildingTag };
            }
        }

        public override EntityType EntityType => EntityType.CastleBuilding;
        public Direction[] CastleSides { get; }
        public Castle Structure { get; set; }
    }
}
