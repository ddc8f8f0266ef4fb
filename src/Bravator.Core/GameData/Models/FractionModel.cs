/*
 * Faction display data holding a title key, an integer FactionFmodId, card and main menu images,
 * mission result and leaderboard images, and its sub-fractions.
 */
using System.Collections.Generic;

namespace Bravator.Core.GameData.Models
{
    public class FractionModel
    {
        public string Code { get; set; }
        public string TitleKey { get; set; }
        public int FactionFmodId { get; set; }
        public string CardBackImageCode { get; set; }
        public string CardBottomImage { get; set; }
        public string AdviserIconName { get; set; }
        public string MainMenuKingImage { get; set; }
        public string MainMenuKingNewYearImage { get; set; }
        public string MissionWindowWinImage { get; set; }
        public string MissionWindowNeutralImage { get; set; }
        public string MissionWindowLoseImage { get; set; }
        public string LeaderboardsGlobalImage { get; set; }
        public string LeaderboardsFriendsImage { get; set; }
        /// <summary>
        /// Each sub-fraction lists its own card codes; with no initializer, this list is null when
        /// the data omits it.
        /// </summary>
        public List<SubFractionModel> SubFractions { get; set; }
    }
}
