/*
 * Creates a unit's 3D prefab and its 2D map mirror under the unit's Id and binds them together.
 * The unit and both prefabs then share one DefaultUnitEventsMediator.
 */
using Bravator.Core.Domain.Interfaces;
using SceneMain.Mediators;
using SceneMain.Prefabs.Units;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using Utils;
using UnityEngine;

namespace SceneMain.Containers
{
	public class BravatorContainer : BaseEntityWithMirrorContainer<BaseUnitPrefab, BaseUnitPrefab2D>, IBaseUnitContainer<BaseUnitPrefab>
	{
		public Transform BossStuffContainer;
		
		public BaseUnitPrefab CreateAndInit(IUnit unit, Vector3 position)
		{
			var prefab = Create3DItem(unit.Data.PrefabEntity3DName, position, unit.Id);
			// The 2D copy is placed at the 3D position converted to map coordinates.
			var prefab2D = CreateItem(unit.Data.PrefabEntity2DName, unit.Id, Map2DHelper.ConvertToMap(position));

			prefab.Init(unit, prefab2D);

			var mediator = new DefaultUnitEventsMediator(prefab, prefab2D);
			unit.SetEventsMediator(mediator);
			prefab.SetEventsMediator(mediator);
			prefab2D.SetEventsMediator(mediator);

			return prefab;
		}
	}
}
