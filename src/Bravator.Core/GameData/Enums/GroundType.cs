/*
 * Six ground kinds, valued zero to five in declaration order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum GroundType
    {
        Field,
        Road,
        SmallPath,
        Castle,
        Nomad,
        NomadLand
    }
}
