/*
 * Groups card types into four super types. ToSuperType lists the tile, adviser and skill types
 * explicitly and treats every other card type as a spell, which is what IsSpell checks.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Extensions
{
    public static class CardTypeExtensions
    {
        public static CardSuperType ToSuperType(this CardType cardType)
        {
            switch (cardType)
            {
                case CardType.Tile:
                case CardType.TileProperty:
                case CardType.Building:
                case CardType.Tower:
                case CardType.TowerCardMelee:
                case CardType.TowerCardRanged:
                case CardType.RiverTower:
                case CardType.EntityToSpawn:
                case CardType.Creature:
                    return CardSuperType.Tile;
                case CardType.Adviser:
                    return CardSuperType.Adviser;
                case CardType.Skill:
                case CardType.Attack:
                    return CardSuperType.Skill;
                // Reached by Spell, TowerUpgrade, ReplaceTower, ReplaceTowers, Artifact, Dictate,
                // Mage, Rune, PutRuneToThePlace and SpawnObject, and by any unlisted value cast to
                // CardType.
                default:
                    return CardSuperType.Spell;
            }
        }

        public static bool IsSpell(this CardType cardType)
        {
            return cardType.ToSuperType() == CardSuperType.Spell;
        }
    }
}
