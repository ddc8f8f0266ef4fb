/*
 * Data for one animation: its int code, and whether it is a death animation.
 */
namespace Utils.Animator
{
   public interface IAnimationData
    {
        int Code { get; }

        bool IsDeathAnimation { get; }
    }
}
