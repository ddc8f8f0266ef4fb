/*
 * A pooled prefab whose OnUsed event is raised, with standard EventHandler arguments, when it has
 * been used.
 */
using System;

namespace SceneMain.Prefabs.Interfaces
{
    public interface IReusablePrefab : IEntityPrefab
    {
        event EventHandler<EventArgs> OnUsed;
    }
}
