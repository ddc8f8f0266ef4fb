/*
 * Entity prefab that is told when it becomes, or stops being, the global selection.
 */
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Interfaces;

namespace SceneMain.Messengers
{
    public interface IGlobalSelectable : IEntityPrefab
    {
        void OnGlobalSelect();
        void OnGlobalDeselect();
    }
}
