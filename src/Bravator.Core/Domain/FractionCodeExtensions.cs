/*
 * Parses a string into a FactionCode while ignoring letter case; any string that fails to parse,
 * including null, throws ArgumentOutOfRangeException.
 */
using System;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain
{
    public static class FractionCodeExtensions
    {
        public static FactionCode ToFactionCode(this string fractionCode)
        {
            if (Enum.TryParse<FactionCode>(fractionCode, true, out var result))
            {
                return result;
            }

            throw new ArgumentOutOfRangeException(nameof(fractionCode), fractionCode, null);
        }
    }
}
