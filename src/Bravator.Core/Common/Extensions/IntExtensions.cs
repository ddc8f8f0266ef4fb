/*
 * Converts a positive integer to Roman numerals by greedy subtraction over the paired Values and
 * Numerals tables. Zero and negative numbers come back as plain decimal text.
 */
using System.Text;

namespace Bravator.Core.Common.Extensions
{
    public static class IntExtensions
    {
        private static readonly int[] Values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        private static readonly string[] Numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        public static string ToRoman(this int number)
        {
            if (number <= 0)
            {
                return number.ToString();
            }

            var result = new StringBuilder();
            // For 1994: M leaves 994, CM leaves 94, XC leaves 4 and IV leaves 0, giving MCMXCIV.
            for (var i = 0; i < Values.Length; i++)
            {
                while (number >= Values[i])
                {
                    result.Append(Numerals[i]);
                    number -= Values[i];
                }
            }

            return result.ToString();
        }
    }
}
