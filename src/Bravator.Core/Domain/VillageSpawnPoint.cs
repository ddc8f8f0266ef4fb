/*
 * Placement entry for a village; element defaults to Neutral and quest steps to a single step of
 * 1.
 */
using Bravator.Core.Common;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain
{
    public class VillageSpawnPoint
    {
        public string BuildingCode { get; set; }
        public Point Location { get; set; }
        public ElementCode Element { get; set; } = ElementCode.Neutral;
        public int[] QuestSteps { get; set; } = { 1 };
    }
}
