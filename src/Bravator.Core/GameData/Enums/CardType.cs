/*
 * Card type codes, counted from zero. CardTypeExtensions groups them into super types, and any
 * value it does not list counts as a spell.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum CardType
    {
        Tile,
        TileProperty,
        Building,
        Tower,
        TowerCardMelee,
        TowerCardRanged,
        RiverTower,
        TowerUpgrade,
        ReplaceTower,
        ReplaceTowers,
        Spell,
        Artifact,
        Adviser,
        Dictate,
        Skill,
        Attack,
        Creature,
        Mage,
        Rune,
        PutRuneToThePlace,
        SpawnObject,
        EntityToSpawn
    }
}
