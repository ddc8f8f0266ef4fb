/*
 * Spell definition holding its type, a nullable flat addition and string settings.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class SpellModel
    {
        public string Code { get; set; }
        public SpellType SpellType { get; set; }
        public float? AddFlat { get; set; }
        public Dictionary<string, string> Settings { get; set; }
    }
}
