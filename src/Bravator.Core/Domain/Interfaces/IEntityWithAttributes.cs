/*
 * Reads typed attribute values by code in plain, basic and current forms, and tells whether a
 * value is the default.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Interfaces
{
    public interface IEntityWithAttributes
    {
        T GetAttributeValue<T>(AttributeEnum code);
        T GetAttributeBasicValue<T>(AttributeEnum code);
        T GetAttributeCurrentValue<T>(AttributeEnum code);
        bool IsValueDefault(AttributeEnum code);
    }
}
