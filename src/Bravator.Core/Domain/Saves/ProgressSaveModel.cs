/*
 * Saved lists of unsealed and revealed codes, together with a count.
 */
using System.Collections.Generic;

namespace Bravator.Core.Domain.Saves
{
    public class ProgressSaveModel
    {
        public List<string> Unsealed { get; set; } = new List<string>();
        public List<string> Revealed { get; set; } = new List<string>();
        public int Count { get; set; }
    }
}
