/*
 * Pairs a sprite animation name with string events keyed by integer frame.
 */
using System.Collections.Generic;

namespace Bravator.Core.GameData.Models
{
    public class AnimationWithEventModel
    {
        public string Code { get; set; }
        public string SpriteAnimationName { get; set; }
        public Dictionary<int, string> FrameEvents { get; set; }
    }
}
