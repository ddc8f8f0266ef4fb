/*
 * Reports whether a side array contains NomadLand; a null array returns false instead of throwing.
 */
using System;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Extensions
{
    public static class GroundTypeExtensions
    {
        public static bool HasNomadLandSides(this GroundType[] sides)
        {
            return sides != null && Array.IndexOf(sides, GroundType.NomadLand) >= 0;
        }
    }
}
