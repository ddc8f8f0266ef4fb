/*
 * Links a rune code to the code of a perk.
 */
namespace Bravator.Core.GameData.Models
{
    public class RuneModel
    {
        public string Code { get; set; }
        public string PerkCode { get; set; }
    }
}
