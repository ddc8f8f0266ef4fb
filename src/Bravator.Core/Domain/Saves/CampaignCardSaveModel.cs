/*
 * Saved form of one campaign card: text id, card code, enchant and, when kept, remaining uses.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Saves
{
    public class CampaignCardSaveModel
    {
        public string Id { get; set; }
        public string Code { get; set; }
        public EnchantCode Enchant { get; set; }
        public int? UseCountLeft { get; set; }
    }
}
