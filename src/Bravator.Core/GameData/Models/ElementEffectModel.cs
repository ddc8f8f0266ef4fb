/*
 * Holds the name of a color-swap output preset for an element effect.
 */
namespace Bravator.Core.GameData.Models
{
    public class ElementEffectModel
    {
        public string ColorSwapOutputPreset { get; set; }
    }
}
