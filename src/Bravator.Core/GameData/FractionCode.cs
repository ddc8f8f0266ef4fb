/*
 * Fraction code strings held as compile-time constants for comparisons and lookups.
 */
namespace Bravator.Core.GameData
{
    public static class FractionCode
    {
        public const string Medieval = "medieval";
        public const string Arabian = "arabian";
    }
}
