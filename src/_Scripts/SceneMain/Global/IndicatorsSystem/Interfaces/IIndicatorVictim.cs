/*
 * Gives the 2D position that screen indicators use to point at this object.
 */
using UnityEngine;

namespace SceneMain.Prefabs.Interfaces
{
    public interface IIndicatorVictim
    {
        Vector2 Position { get; }
    }
}
