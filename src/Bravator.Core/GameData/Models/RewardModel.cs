/*
 * Reward definition that holds its reward type and card faction, a count per card super type, how
 * many cards to add, explicit card codes, a price, a corruption requirement and enchants.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class RewardModel
    {
        public RewardTypeCode RewardTypeCode { get; set; }
        public CardFractionCode CardFraction { get; set; }
        /// <summary>
        /// Keyed by super type, so each super type appears at most once with a single integer
        /// count.
        /// </summary>
        public Dictionary<CardSuperType, int> CardSuperTypes { get; set; }
        public int RewardAddCardCount { get; set; }
        public string AnswerActionDescriptionTranslation { get; set; }
        public string Code { get; set; }
        public List<string> Cards { get; set; }
        public int Price { get; set; }
        public int CorruptionRequirement { get; set; }
        public List<EnchantCode> Enchants { get; set; }
    }
}
