/*
 * Lets an object take a tint color and later go back to its default color.
 */
using UnityEngine;

namespace SceneMain.Prefabs.Interfaces
{
    public interface IColorChanging
    {
        void ChangeColor(Color color);
        void ResetColor();
    }
}
