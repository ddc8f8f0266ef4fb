/*
 * Creates a monster as a linked pair: a 3D prefab and a 2D prefab, both registered under the
 * unit's id, with the 2D one placed at the map-converted position. The 3D prefab is initialised
 * with its 2D twin. One DefaultUnitEventsMediator built from both prefabs is then given to the
 * unit and to both prefabs, so all three share a single mediator.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Interfaces.Mediators;
using SceneMain.Mediators;
using SceneMain.Prefabs.Units;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using UnityEngine;
using Utils;

namespace SceneMain.Containers
{
    public class MonsterContainer : BaseEntityWithMirrorContainer<BaseCampUnitPrefab, BaseUnitPrefab2D>, IBaseUnitContainer<BaseCampUnitPrefab>
    {
        public BaseCampUnitPrefab CreateAndInit(IUnit unit, Vector3 position)
        {
            var unitPrefab = Create3DItem(unit.Data.PrefabEntity3DName, position, unit.Id);
            var unitPrefab2D = CreateItem(unit.Data.PrefabEntity2DName, unit.Id, position.ConvertToMap());

            unitPrefab.Init(unit, unitPrefab2D);

            var eventsMediator = new DefaultUnitEventsMediator(unitPrefab, unitPrefab2D);
            unit.SetEventsMediator(eventsMediator);
            unitPrefab.SetEventsMediator(eventsMediator);
            unitPrefab2D.SetEventsMediator(eventsMediator);

            return unitPrefab;
        }
    }
}
