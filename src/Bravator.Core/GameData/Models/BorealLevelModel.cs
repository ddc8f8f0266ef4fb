/*
 * Holds the experience value at which a boreal level starts.
 */
namespace Bravator.Core.GameData.Models
{
    public class BorealLevelModel
    {
        public int ExperienceFrom { get; set; }
    }
}
