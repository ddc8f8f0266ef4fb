/*
 * Describes one animation as a range of frames in a texture atlas, played by ShaderAnimator at Fps
 * from StartFrame toward EndFrame. Reading Code throws NotSupportedException because this data
 * carries no code.
 */
using System;

namespace Utils.Animator.ShaderAnimator
{
    public class ShaderAnimationData : IAnimationData
    {
        public int Fps { get; }
        public bool RandomStart { get; }
        public int StartFrame { get; }
        public int EndFrame { get; }
        public bool IsDeathAnimation { get; }
        public int Code => throw new NotSupportedException();

        public ShaderAnimationData(int fps, bool randomStart, int startFrame, int endFrame, bool isDeathAnimation)
        {
            Fps = fps;
            RandomStart = randomStart;
            StartFrame = startFrame;
            EndFrame = endFrame;
            IsDeathAnimation = isDeathAnimation;
        }
    }
}
