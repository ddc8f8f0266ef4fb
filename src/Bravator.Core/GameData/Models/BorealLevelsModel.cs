/*
 * Boreal levels keyed by integer, each holding its starting experience.
 */
using System.Collections.Generic;

namespace Bravator.Core.GameData.Models
{
    public class BorealLevelsModel
    {
        public Dictionary<int, BorealLevelModel> Items { get; set; }
    }
}
