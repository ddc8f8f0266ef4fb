// Stand-in for Unity's Random: float Range includes max, int Range excludes it; ColorHSV picks hue, saturation and value at random.
namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// Unlike Unity's Random, this cannot be seeded.
        /// </summary>
        public static float value => (float)(System.Random.Shared.Next(0, 16777217) / 16777216.0);

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        public static int Range(int minInclusive, int maxExclusive) =>
            minInclusive < maxExclusive ? System.Random.Shared.Next(minInclusive, maxExclusive) : minInclusive > maxExclusive ? System.Random.Shared.Next(maxExclusive + 1, minInclusive + 1) : minInclusive;

        public static Color ColorHSV() => Color.HSVToRGB(value, value, value);
    }
}
