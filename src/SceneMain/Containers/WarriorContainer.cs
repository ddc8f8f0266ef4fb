/*
 * Creates player camp units as a 3D prefab plus a 2D map mirror and ties them to the unit through
 * an events mediator. A fresh 2D item is created on every call. The 3D prefab is cached in
 * PlayerUnits3d by unit Id, reused when the same unit is created again and then reinitialised with
 * the new 2D item.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Mediators;
using SceneMain.Prefabs.Units;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using Utils;
using UnityEngine;

namespace SceneMain.Containers
{
    public class WarriorContainer : BaseEntityWithMirrorContainer<BaseCampUnitPrefab, BaseUnitPrefab2D>, IBaseUnitContainer<BaseCampUnitPrefab>
    {
        public readonly Dictionary<Guid, BaseCampUnitPrefab> PlayerUnits3d = new Dictionary<Guid, BaseCampUnitPrefab>();
        
        public BaseCampUnitPrefab CreateAndInit(IUnit unit, Vector3 position)
        {
            var mapPosition = Map2DHelper.ConvertToMapPoint(position);
            var prefab2D = CreateItem(unit.Data.PrefabEntity2DName, unit.Id, mapPosition);
            
            BaseCampUnitPrefab prefab;
            // A cached 3D prefab skips creation, so the position argument is not applied to it
            // here.
            if (PlayerUnits3d.TryGetValue(unit.Id, out var prefab3D))
            {
                prefab = prefab3D;
            }
            else
            {
                var prefabName = unit.Data.PrefabEntity3DName;
                prefab = Create3DItem(prefabName, position, unit.Id);
                PlayerUnits3d.Add(unit.Id, prefab);
            }
            
            prefab.Init(unit, prefab2D);

            var mediator = GetUnitEventsMediator(prefab, prefab2D);
            unit.SetEventsMediator(mediator);
            prefab.SetEventsMediator(mediator);
            prefab2D.SetEventsMediator(mediator);

            return prefab;
        }

        private static IUnitEventsMediator GetUnitEventsMediator(BaseCampUnitPrefab prefab, BaseUnitPrefab2D prefab2D)
        {
            IUnitEventsMediator mediator;

            // Boreal 2D warriors get a BorealUnitEventsMediator; every other 2D prefab gets a
            // DefaultUnitEventsMediator.
            if (prefab2D is Prefabs.Units.Unit2dPrefabs.BorealWarriorPrefab2D borealWarriorPrefab2D)
            {
                mediator = new BorealUnitEventsMediator(prefab, borealWarriorPrefab2D);
            }
            else
            {
                mediator = new DefaultUnitEventsMediator(prefab, prefab2D);
            }

            return mediator;
        }
    }
}
