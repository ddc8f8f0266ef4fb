/*
 * Wraps a sprite name in a TextMesh Pro rich-text sprite tag.
 */
namespace Bravator.Core.Common.Extensions
{
    public static class StringExtensions
    {
        public static string ToSpriteName(this string spriteName)
        {
            return $"<sprite name=\"{spriteName}\">";
        }
    }
}
