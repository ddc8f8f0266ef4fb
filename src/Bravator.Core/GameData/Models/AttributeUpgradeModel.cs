/*
 * One attribute change: optional flat and percent additions plus an enum replacement kept as a
 * string; null means not set.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class AttributeUpgradeModel
    {
        public AttributeEnum AttributeCode { get; set; }
        public float? AddFlat { get; set; }
        public float? AddPercent { get; set; }
        public string ReplaceEnum { get; set; }
    }
}
