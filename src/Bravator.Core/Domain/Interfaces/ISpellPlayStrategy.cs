/*
 * Rule for one spell type that decides whether a card can be played on a given target entity.
 */
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Interfaces
{
    public interface ISpellPlayStrategy
    {
        SpellType SpellType { get; }
        bool CanPlayOnTarget(ICardData cardData, IEntity target);
    }
}
