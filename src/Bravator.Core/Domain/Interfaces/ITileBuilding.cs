/*
 * A building with perks that also reports its EntityType and a TileBuilding value.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Interfaces
{
    public interface ITileBuilding : IBuilding, IEntityWithPerks
    {
        EntityType EntityType { get; }
        TileBuilding TileBuilding { get; }
    }
}
