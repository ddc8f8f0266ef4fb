/*
 * Toggles the menu window through BaseWindow's HideWindow and ShowWindow. It checks activeSelf, so
 * the result depends only on the window's own active flag and not on whether its parents are
 * active.
 */
using SceneMain.Windows;

namespace SceneMain
{
    public class EscMenuWindow : BaseWindow<EscMenuWindow>
    {
        public void ChangeWindowState()
        {
            if (gameObject.activeSelf)
            {
                HideWindow();
            }
            else
            {
                ShowWindow();
            }
        }
    }
}
