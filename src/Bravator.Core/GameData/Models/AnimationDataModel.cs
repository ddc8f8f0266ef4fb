namespace Bravator.Core.GameData.Models
{
    public class AnimationDataModel
    {
        public string[] Frames { get; set; }
        public float Fps { get; set; }
        public string CustomAtlas { get; set; }
        public string[] PrevAnimations { get; set; }
        public string[] TransitionAnimations { get; set; }
    }
}
