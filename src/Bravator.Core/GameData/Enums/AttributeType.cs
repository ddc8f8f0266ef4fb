/*
 * Attribute value kinds; Int is zero and so the default.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum AttributeType
    {
        Int,
        Float,
        Bool,
        List,
        Flags
    }
}
