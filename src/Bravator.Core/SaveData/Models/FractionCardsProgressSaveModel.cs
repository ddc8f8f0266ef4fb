/*
 * Saved card progress for a fraction: the list of unsealed card codes.
 */
using System.Collections.Generic;

namespace Bravator.Core.SaveData.Models
{
    public class FractionCardsProgressSaveModel : ISaveModel
    {
        public List<string> UnsealedCodes { get; set; }
    }
}
