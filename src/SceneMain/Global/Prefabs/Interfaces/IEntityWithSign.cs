/*
 * Gives the Transform that holds an entity's sign visuals.
 */
using UnityEngine;

namespace SceneMain.Prefabs.Interfaces
{
    public interface IEntityWithSign
    {
        Transform Signs { get; }
    }
}
