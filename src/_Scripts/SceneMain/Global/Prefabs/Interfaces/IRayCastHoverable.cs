/*
 * Entity prefab that reacts when a raycast hover starts on it and when it ends.
 */
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Prefabs.Interfaces
{
    public interface IRayCastHoverable : IEntityPrefab
    {
        void RayCastHoverIn();
        void RayCastHoverOut();
    }
}
