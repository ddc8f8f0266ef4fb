/*
 * Bundles the animations of one preset, keyed by animation code, with the preset's code and
 * animation set. SpriteAnimator plays from Animations and prints Code and AnimationSet in its
 * error messages.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;

namespace Utils.Animator.SpriteAnimator
{
    public class SpriteAnimationPreset
    {
        public Dictionary<int, SpriteAnimationData> Animations { get; }
        public bool HaveElementalDeaths { get; }
        public string Code { get; }
        public AnimationSet AnimationSet { get; }

        public SpriteAnimationPreset(Dictionary<int, SpriteAnimationData> animations, bool haveElementalDeaths,
            string code, AnimationSet animationSet)
        {
            Animations = animations;
            HaveElementalDeaths = haveElementalDeaths;
            Code = code;
            AnimationSet = animationSet;
        }
    }
}
