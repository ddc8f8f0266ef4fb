/*
 * Saved reward, identified only by its reward code.
 */
namespace Bravator.Core.SaveData.Models
{
    public class RewardSaveModel
    {
        public string RewardCode { get; set; }
    }
}
