/*
 * Reads typed values out of entity attribute lists by attribute code, using the first matching
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Helpers
{
    public static class AttributeHelper
    {
        public static T GetValue<T>(IEnumerable<EntityAttributeModel> attributes, AttributeEnum code)
        {
            var attribute = attributes?.FirstOrDefault(x => x.AttributeCode == code);
            if (typeof(T).IsEnum)
            {
                // Enum types are parsed by name from BasicEnumValue; a missing attribute or a null
                // string gives the enum's default value.
                return attribute?.BasicEnumValue != null ? (T)Enum.Parse(typeof(T), attribute.BasicEnumValue) : default;
            }
            // Other types convert BasicValue, or 0 when it is absent, so an int request for 2.7
            // yields 3.
            return (T)Convert.ChangeType(attribute?.BasicValue ?? 0f, typeof(T));
        }

        public static bool IsDefault(IEnumerable<EntityAttributeModel> attributes, AttributeEnum code)
        {
            // True when the list is null or when no entry has the code.
            return attributes == null || attributes.All(x => x.AttributeCode != code);
        }
    }
}
