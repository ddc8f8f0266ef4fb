/*
 * Saved card, identified only by its code.
 */
namespace Bravator.Core.SaveData.Models
{
    public class CardSaveModel
    {
        public string Code { get; set; }
    }
}
