/*
 * Playback data for one animation: frame indices, fps, an optional atlas and names of linked
 * animations.
 */
namespace Bravator.Core.GameData.Models
{
    public class AnimationDataModel
    {
        public int[] Frames { get; set; }
        public int Fps { get; set; }
        public string CustomAtlas { get; set; }
        public string[] PrevAnimations { get; set; }
        public string[] TransitionAnimations { get; set; }
    }
}
