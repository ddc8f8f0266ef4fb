/*
 * Saved fraction states as a dictionary keyed by string, one FractionInfoSaveModel per key.
 */
using System.Collections.Generic;

namespace Bravator.Core.SaveData.Models
{
    public class FractionSaveModel : ISaveModel
    {
        public Dictionary<string, FractionInfoSaveModel> Infos { get; set; }
    }
}
