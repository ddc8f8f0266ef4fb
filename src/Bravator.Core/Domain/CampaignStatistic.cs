/*
 * Mutable counters gathered over a campaign, plus two StatisticWeight values that start as fresh
 * instances, so they are non-null unless reassigned.
 */
namespace Bravator.Core.Domain
{
    public class CampaignStatistic
    {
        public int BravatorKilled { get; set; }
        public int CardsPlayedByPlayer { get; set; }
        public int VaultsOpened { get; set; }
        public int AoEDamageDealt { get; set; }
        public StatisticWeight PlayerBuildingDefenceEvenlyOnAllDirection { get; set; } = new StatisticWeight();
        public StatisticWeight PlayerPreparingDefenceOnNearWaveDirectionStatistic { get; set; } = new StatisticWeight();
    }
}
