/*
 * Describes one attribute kind, keyed by its AttributeEnum code in GameDataManager.Attributes,
 * with display, grouping and sort order.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.GameData.Models
{
    public class AttributeModel
    {
        public AttributeEnum Code { get; set; }
        public string TitleTranslation { get; set; }
        public AttributeType Type { get; set; }
        /// <summary>
        /// Nullable, so an absent format stays distinct from every enum value.
        /// </summary>
        public AttributeFormat? AttributeFormat { get; set; }
        public bool HasCurrentValue { get; set; }
        public bool ShowDefault { get; set; }
        public string StatusCode { get; set; }
        public AttributeGroupCode Group { get; set; }
        public int SortOrder { get; set; }
    }
}
