/*
 * Serializable RGBA byte color that converts implicitly to Unity's Color32 and Color, with alpha
 * defaulting to 255 so data that omits it gives an opaque color.
 */
using UnityEngine;

namespace Bravator.Core.GameData.Models
{
    public class Color32DataModel
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public byte A { get; set; } = byte.MaxValue;

        /// <summary>
        /// Gives six uppercase hex digits in RRGGBB order and drops alpha, so R=255, G=128, B=0
        /// gives FF8000.
        /// </summary>
        public string ToHex()
        {
            return $"{R:X2}{G:X2}{B:X2}";
        }

        public static implicit operator Color32(Color32DataModel model)
        {
            return new Color32(model.R, model.G, model.B, model.A);
        }

        /// <summary>
        /// Goes through the Color32 conversion first, so both conversions read the same four bytes.
        /// </summary>
        public static implicit operator Color(Color32DataModel model)
        {
            return (Color32)model;
        }
    }
}
