/*
 * One entry placed on a story page, holding its type, a Point position and string settings.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class StoryPageEntryModel
    {
        public StoryPageEntryType Type { get; set; }
        public Point Position { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }
}
