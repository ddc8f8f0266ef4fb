/*
 * A highlightable 2D building prefab that exposes the domain building it shows.
 */
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs.Interfaces;

namespace SceneMain
{
    public interface IBuilding2DPrefab : IHighlight
    {
        IBuilding Building { get; }
    }
}
