/*
 * Holds one sprite animation: its sprites, playback rate, sorting layer and flags, plus links set
 * after construction to a swap animation and to transition animations. A transition whose
 * PrevAnimationCodes is null applies after any animation; otherwise it applies only after one of
 * the listed codes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utils.Animator.SpriteAnimator
{
    public class SpriteAnimationData : IAnimationData
    {
        private const int DefaultFps = 10;

        public int Code { get; }

        public string Name { get; }

        public int Fps { get; }
        public bool RandomStart { get; }
        public bool IsDeathAnimation { get; }
        public int SortingLayerId { get; }

        public Sprite[] Sprites { get; }
        public SpriteAnimationData AnimationForSwap { get; set; }

        public List<SpriteAnimationData> TransitionAnimations { get; set; }
        public HashSet<int> PrevAnimationCodes { get; set; }

        public SpriteAnimationData(int code, Sprite[] sprites, int fps, bool randomStart, bool isDeathAnimation,
            string name, int sortingLayerId)
        {
            // Zero or negative fps falls back to 10, so length calculations never divide by zero.
            Fps = fps <= 0 ? DefaultFps : fps;
            RandomStart = randomStart;
            IsDeathAnimation = isDeathAnimation;
            Name = name;
            SortingLayerId = sortingLayerId;
            Code = code;
            Sprites = sprites;
        }
    }
}
