/*
 * A road piece records which sides carry road and reports its building state from its own
 * destruction and from its owning road structure.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.Domain
{
    public class RoadPart : BaseBuilding, IRoadPart
    {
        public RoadPart(IBuildingModel buildingModel, Point location, TileBuilding tileBuilding, Direction[] roadSides)
            : base(buildingModel, location, tileBuilding)
        {
            RoadSides = roadSides;
        }

        public override EntityType EntityType => EntityType.Road;
        public Direction[] RoadSides { get; }
        public Road Structure { get; set; }

        /// <summary>
        /// Destruction takes priority; a part with no Structure yet, or whose road is unfinished,
        /// reports Default.
        /// </summary>
        public override BuildingState CurrentBuildingState => IsDestroyed
            ? BuildingState.DESTROYED
            : Structure != null && Structure.IsCompleted ? BuildingState.COMPLETED : BuildingState.Default;
    }
}
