/*
 * Adds two ints in 64-bit arithmetic and clamps the result to the int range, so int.MaxValue + 1
 * stays int.MaxValue instead of wrapping negative.
 */
namespace Bravator.Core.Common.Helpers
{
    public static class MathHelper
    {
        public static int SumIntWithoutOverflow(int a, int b)
        {
            var sum = (long)a + b;
            if (sum > int.MaxValue)
            {
                return int.MaxValue;
            }

            return sum < int.MinValue ? int.MinValue : (int)sum;
        }
    }
}
