/*
 * Story page made of a sketch image and the entries placed on it.
 */
using System.Collections.Generic;

namespace Bravator.Core.GameData.Models
{
    public class StoryPageModel
    {
        public string SketchImage { get; set; }
        public List<StoryPageEntryModel> StoryPageEntries { get; set; }
    }
}
