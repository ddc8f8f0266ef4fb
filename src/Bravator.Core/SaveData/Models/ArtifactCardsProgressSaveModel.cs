/*
 * Save model with no stored fields, usable where an ISaveModel is required.
 */
namespace Bravator.Core.SaveData.Models
{
    public class ArtifactCardsProgressSaveModel : ISaveModel
    {
    }
}
