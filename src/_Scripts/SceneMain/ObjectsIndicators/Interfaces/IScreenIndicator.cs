/*
 * A screen indicator with a game object whose UI Image can be changed.
 */
using SceneMain.Prefabs.Interfaces;
using UnityEngine.UI;

namespace SceneMain.Prefabs.Ui.ScreenIndicators
{
    public interface IScreenIndicator : IGameObject
    {
        Image Image { get; }
    }
}
