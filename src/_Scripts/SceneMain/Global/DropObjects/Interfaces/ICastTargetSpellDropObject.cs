/*
 * Drop target for targeted spells: GetSpellTarget returns the entity that a spell card with this
 * data and mission card would affect.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Interfaces.DropObjects
{
    public interface ICastTargetSpellDropObject : IEntityPrefab
    {
        IEntity GetSpellTarget(ICardData cardData, MissionCard missionCard);

        Point Location { get; }
    }
}
