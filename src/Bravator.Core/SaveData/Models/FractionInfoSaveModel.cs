/*
 * Saved state of one fraction: whether it is unlocked and its experience points.
 */
namespace Bravator.Core.SaveData.Models
{
    public class FractionInfoSaveModel
    {
        public bool IsUnlocked { get; set; }
        public int Experience { get; set; }
    }
}
