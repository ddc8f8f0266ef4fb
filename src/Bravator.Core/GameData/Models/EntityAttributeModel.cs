/*
 * Base value of one attribute, held either as a float or as a string in BasicEnumValue.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class EntityAttributeModel
    {
        public AttributeEnum AttributeCode { get; set; }
        public float BasicValue { get; set; }
        public string BasicEnumValue { get; set; }
    }
}
