/*
 * Concrete unit mediator for units with no events beyond those the base class routes to their two
 * prefabs.
 */
using Bravator.Core.Domain.Interfaces.Mediators;
using SceneMain.Prefabs.Units;
using SceneMain.Prefabs.Units.Unit2dPrefabs;

namespace SceneMain.Mediators
{
    public class DefaultUnitEventsMediator : BaseUnitEventsMediator
    {
        public DefaultUnitEventsMediator(BaseUnitPrefab prefab, BaseUnitPrefab2D prefab2D) : base(prefab, prefab2D)
        {
        }
    }
}
