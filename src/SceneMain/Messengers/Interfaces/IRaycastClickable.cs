/*
 * Implemented by objects that react when a raycast click reaches them.
 */
namespace SceneMain.Messengers
{
    public interface IRaycastClickable
    {
        void Click();
    }
}
