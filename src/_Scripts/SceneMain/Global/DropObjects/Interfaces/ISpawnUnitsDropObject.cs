/*
 * Drop target where units can be spawned; CanSpawnUnits checks the dragged card's data against its
 * Location.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Interfaces.DropObjects
{
    public interface ISpawnUnitsDropObject : IEntityPrefab
    {
        Point Location { get; }
        bool CanSpawnUnits(ICardData cardData);
    }
}
