/*
 * Maps boreal experience to a level number and builds a unit skin name from that level.
 */
using System.Linq;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Helpers
{
    public static class BorealHelper
    {
        public static int GetLevel(int experience, IGameDataManager gameDataManager, out BorealLevelModel levelModel)
        {
            levelModel = null;
            var levels = gameDataManager.BorealLevels?.Items;
            if (levels == null || levels.Count == 0)
            {
                return 1;
            }
            // Takes the highest key whose ExperienceFrom does not exceed the experience; for
            // example, with keys 1, 2, 3 at thresholds 0, 100, 250, an experience of 120 gives
            // level 2.
            var level = levels.Where(x => x.Value.ExperienceFrom <= experience).OrderByDescending(x => x.Key).FirstOrDefault();
            if (level.Value == null)
            {
                // When the experience is below every threshold, the lowest key is used.
                level = levels.OrderBy(x => x.Key).First();
            }
            levelModel = level.Value;
            return level.Key;
        }

        public static string GetSkinName(WarriorModel warriorModel, ICard card)
        {
            // Without boreal data on the card the level is 1, so the name ends in "_1".
            var level = card?.CampaignBorealUnitData == null ? 1 : GetLevel(card.CampaignBorealUnitData.Experience, GameDataManager.Instance, out _);
            return $"{warriorModel.AnimationPresetCode}_{level}";
        }
    }
}
