/*
 * Decides which entities a spell card may target.
 */
using System.Linq;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain
{
    public class SpellPlayStrategy : ISpellPlayStrategy
    {
        public SpellPlayStrategy(SpellType spellType)
        {
            SpellType = spellType;
        }

        public SpellType SpellType { get; }

        /// <summary>
        /// Returns a strategy only for Spell cards whose first spell code resolves, taking the
        /// SpellType from that first spell alone; in every other case it returns null.
        /// </summary>
        public static ISpellPlayStrategy Create(ICardData cardData, IGameDataManager gameDataManager)
        {
            if (cardData.CardType != CardType.Spell || cardData.Spells == null || cardData.Spells.Length == 0
                || !gameDataManager.Spells.TryGetItem(cardData.Spells[0], out var spell))
            {
                return null;
            }
            return new SpellPlayStrategy(spell.SpellType);
        }

        /// <summary>
        /// Refuses a null target or a card with no target list.
        /// </summary>
        public bool CanPlayOnTarget(ICardData cardData, IEntity target)
        {
            var targets = cardData.CardSpawnTargets;
            if (target == null || targets == null)
            {
                return false;
            }
            // An entity whose AliveState is anything but Alive is refused; entities that aren't
            // IAliveEntity skip this check.
            if (target is IAliveEntity aliveEntity && aliveEntity.AliveState != AliveState.Alive)
            {
                return false;
            }
            // Cases are tried in order and the first match alone decides. A Tower, for example,
            // needs CastleBuilding even when Building is listed.
            switch (target)
            {
                case Castle _:
                    return targets.Contains(EntityType.Castle);
                case CastlePart _:
                case BuildingCastle _:
                case Tower _:
                    return targets.Contains(EntityType.CastleBuilding);
                case Road _:
                    return targets.Contains(EntityType.Road);
                case CirclePlatform _:
                    // A circle platform accepts either of two target types.
                    return targets.Contains(EntityType.CirclePlatform) || targets.Contains(EntityType.Circle);
                case ICamp _:
                    return targets.Contains(EntityType.Camp);
                case IBuilding _:
                    return targets.Contains(EntityType.Building);
                case IUnit _:
                    return targets.Contains(EntityType.Unit);
                default:
                    return false;
            }
        }
    }
}
