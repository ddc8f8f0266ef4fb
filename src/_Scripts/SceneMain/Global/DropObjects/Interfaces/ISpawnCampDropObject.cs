/*
 * Drop target where a camp can be spawned; CanSpawnCamp checks the dragged card's data against its
 * Location.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Interfaces.DropObjects
{
    public interface ISpawnCampDropObject : IEntityPrefab
    {
        Point Location { get; }
        bool CanSpawnCamp(ICardData cardData);
    }
}
