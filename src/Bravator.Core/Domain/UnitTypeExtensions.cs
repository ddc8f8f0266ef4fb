/*
 * Sorts unit types by their enum name: names containing Bravator or ending in Ork count, plus two
 * listed types.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain
{
    public static class UnitTypeExtensions
    {
        public static bool IsBravator(this UnitType unitType)
        {
            var name = unitType.ToString();
            return name.Contains("Bravator") || name.EndsWith("Ork") || unitType == UnitType.W2Medevak || unitType == UnitType.RegularFly;
        }
    }
}
