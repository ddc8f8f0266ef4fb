/*
 * Biome codes; Summer is zero and therefore the default value.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum BiomeCode
    {
        Summer,
        Winter,
        Desert,
        Magic
    }
}
