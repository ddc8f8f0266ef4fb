/*
 * Attribute group codes; None is zero and so the default value.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum AttributeGroupCode
    {
        None,
        Attack,
        Defence,
        Other
    }
}
