/*
 * Reads an element code from the Element entry of an attribute list or an upgrade list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Common.Helpers
{
    public static class ElementHelper
    {
        public static ElementCode GetElementCodeFromAttributes(this IEnumerable<EntityAttributeModel> attributes)
        {
            var attribute = attributes?.FirstOrDefault(x => x.AttributeCode == AttributeEnum.Element);
            return Parse(attribute?.BasicEnumValue);
        }

        public static ElementCode GetElementCodeFromUpgrades(this IEnumerable<AttributeUpgradeModel> upgrades)
        {
            var upgrade = upgrades?.FirstOrDefault(x => x.AttributeCode == AttributeEnum.Element);
            return Parse(upgrade?.ReplaceEnum);
        }

        private static ElementCode Parse(string value)
        {
            // Only the first matching entry is read. A null list, no match, a null value or text
            // that does not parse all give ElementCode.None.
            return value != null && Enum.TryParse(value, out ElementCode elementCode) ? elementCode : ElementCode.None;
        }
    }
}
