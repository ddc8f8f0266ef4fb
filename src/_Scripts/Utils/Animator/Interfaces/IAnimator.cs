/*
 * A frame-driven animator. It is updated through Update, plays animations by int code, and has
 * controls for speed, freezing, swapping and activation. It also exposes the data of the current
 * animation.
 */
namespace Utils.Animator
{
    public interface IAnimator
    {
        IAnimationData CurrentAnimationData { get; }

        void Update();
        void SetSpeed(float speed);
        void Freeze();
        void UnFreeze();
        void PlayAnimation(int code);
        void SwapAnimation();
        void Activate();
        void Deactivate();
    }
}
