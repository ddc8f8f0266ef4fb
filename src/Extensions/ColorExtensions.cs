/*
 * Converts a Unity Color to a six-digit uppercase RGB hex string and ignores alpha.
 */
using UnityEngine;
namespace Extensions {
    public static class ColorExtensions {
        public static string ToHex(this Color color) {
            // Each 0..1 channel is scaled and rounded, so r = 1 gives 255, printed as FF.
            var red = Mathf.RoundToInt(color.r * 255f);
            var green = Mathf.RoundToInt(color.g * 255f);
            var blue = Mathf.RoundToInt(color.b * 255f);
            return $"{red:X2}{green:X2}{blue:X2}";
        }
    }
}
