/*
 * Links a circle code to the code of a perk template.
 */
namespace Bravator.Core.GameData.Models
{
    public class CircleModel
    {
        public string Code { get; set; }
        public string PerkTemplateCode { get; set; }
    }
}
