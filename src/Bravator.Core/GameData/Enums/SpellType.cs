/*
 * Sixteen spell kinds, valued zero to fifteen in declaration order; the values follow alphabetical
 * order of the names.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum SpellType
    {
        Buff,
        BonusSpellCard,
        BuySpellCard,
        ChangeWeaponStrength,
        EnchantPower,
        Fortification,
        GoldUpgradeGoldRate,
        InstantDictate,
        MissionArtifact,
        PowerBonus,
        RemoveRoad,
        ReplaceCardInCampaign,
        ShowTileRadius,
        StartContract,
        SubstractPower,
        TileIncreaseRange
    }
}
