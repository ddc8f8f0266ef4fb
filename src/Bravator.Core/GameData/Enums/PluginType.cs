/*
 * Two plugin kinds, valued zero and one in declaration order.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum PluginType
    {
        Defence,
        HouseBuffMiner
    }
}
