/*
 * Callback for objects that must know when an animation has ended.
 */
namespace SceneMain.Prefabs.Interfaces
{
    public interface IAnimationEndListener
    {
        void OnAnimationEnded();
    }
}
