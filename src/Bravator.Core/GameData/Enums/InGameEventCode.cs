/*
 * Event codes used as keys of GameDataManager.InGameEvents, valued in declaration order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum InGameEventCode
    {
        AdviserPlayCard,
        BravatorCardPlayed,
        BuffBonusChanged,
        BuffOfferAdded,
        FatigueChanged,
        QuestKeeperChapterFinished,
        ShopOpened,
        SpaceWaveFinished,
        SupplyWaveFinished,
        TowerWaveFinished,
        VaultOpening
    }
}
