/*
 * Attribute format codes: Distance is 0, Percentage 1, TimeInterval 2.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum AttributeFormat
    {
        Distance,
        Percentage,
        TimeInterval
    }
}
