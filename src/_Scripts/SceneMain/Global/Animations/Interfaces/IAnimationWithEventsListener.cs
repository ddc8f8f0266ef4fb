/*
 * Adds to the end callback the named events raised during an animation, each passed as a string
 * code.
 */
namespace SceneMain.Prefabs.Interfaces
{
    public interface IAnimationWithEventsListener : IAnimationEndListener
    {
        void OnAnimationEvent(string eventCode);
    }
}
