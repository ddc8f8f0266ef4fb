/*
 * Keeps the mission's unit prefabs in step with mission events. On mission init it spawns the
 * boss, and optionally a spawn-place object, when the boss service reports one. It then subscribes
 * to group-spawn events and to the UI messenger's prefab-disposed event. Spawned wave units are
 * recorded by Guid so other controllers can look them up, and disposal events remove them again.
 * OnDestroy undoes both subscriptions, the mission-messenger one only while the mission
 * environment is still active.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.BorealProducts;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData.Models;
using SceneMain.Components;
using SceneMain.Containers;
using SceneMain.Helpers;
using SceneMain.Messengers;
using SceneMain.Prefabs.Units;
using UnityEngine;
using Utils;

namespace SceneMain
{
    public class BravatorController : MissionMonoBehaviour, 
        IOnMissionInitConsumer,
        IConsumer<PrefabDisposedEventArgs, UiEvent>
    {
        /// <summary>
        /// Filled only by OnBravatorGroupSpawned; the boss is held in BossPrefab and never added
        /// here.
        /// </summary>
        private readonly Dictionary<Guid, BaseUnitPrefab> _waveBravator 
            = new Dictionary<Guid, BaseUnitPrefab>();
        
        public IEnumerable<BaseUnitPrefab> AllBravator => _waveBravator.Values;

        public BravatorPrefab BossPrefab { get; private set; }
        
        public BossSpawnPlacePrefab BossSpawnPlace { get; private set; }

        public void OnMissionInit()
        {
            if (Core.MissionEnvironment.BossService.HasBoss)
            {
                SpawnBoss(Core.MissionEnvironment.BossService.BossUnit);
            }

            UiMessenger.Instance
                .Register<PrefabDisposedEventArgs>(UiEvent.PrefabDisposed, this);
            Core.MissionEnvironment.MissionMessenger.OnBravatorGroupSpawned += OnBravatorGroupSpawned;

        }

        private void OnBravatorGroupSpawned(object sender, BravatorGroupSpawnedEventArgs eventArgs)
        {
            foreach (var spawnedBravator 
                in MainController
                    .Instance
                    .BravatorContainer
                    .Spawn<BaseUnitPrefab>(eventArgs.NewUnits, eventArgs.Location.ToV2()))
            {
                // Dictionary.Add throws if the container hands back a key that is already
                // recorded, so each spawned id must be new.
                _waveBravator.Add(spawnedBravator.Key, spawnedBravator.Value);
            }
        }
        
        /// <summary>
        /// Throws instead of returning null, so callers may only ask for ids that were spawned in a
        /// group and not yet disposed.
        /// </summary>
        public BaseUnitPrefab GetWaveBravatorByBravatorId(Guid bravatorId)
        {
            if (_waveBravator.TryGetValue(bravatorId, out var result))
            {
                return result;
            }

            throw new Exception($"Bravator with id {bravatorId} not found!");
        }

        public void Consume(PrefabDisposedEventArgs eventArgs)
        {
            switch (eventArgs.Type)
            {
                // 2D disposals only drop the container's mirror item and leave the wave map alone;
                // only a 3D disposal clears the lookup entry.
                case Enums.EntityPrefabType.Bravator2d:
                    MainController.Instance.BravatorContainer.RemoveMirrorItem(eventArgs.Id);
                    break;
                case Enums.EntityPrefabType.Bravator3d:
                    // The ContainsKey guard means a 3D prefab not tracked here causes no
                    // Remove3DItem call on the container.
                    if (_waveBravator.ContainsKey(eventArgs.Id))
                    {
                        _waveBravator.Remove(eventArgs.Id);
                        MainController.Instance.BravatorContainer.Remove3DItem(eventArgs.Id);
                    }
                    break;
            }
        }

        private void SpawnBoss(IBravatorBossUnit bossUnit)
        {
            var mission = Core.MissionEnvironment.MissionDataManager.Mission;
            var spawnPosition = MapHelper.ConvertToMap(mission.BossSpawnLocation);
            var prefab = MainController
                .Instance
                .BravatorContainer
                .CreateAndInit(bossUnit, spawnPosition);
            
            // CreateAndInit must return a BravatorPrefab for the boss unit, because the next line
            // dereferences the cast result directly.
            BossPrefab = prefab as BravatorPrefab;
            BossPrefab!.FreezeRigidbody();

            var bossSpawnPlaceModel =
                Core.MissionEnvironment.BossService.BossModel;

            // With no prefab name, no spawn-place object is created and BossSpawnPlace stays null,
            // so readers of that property must allow for null.
            if (string.IsNullOrEmpty(bossSpawnPlaceModel.SpawnPlacePrefabName)) return;
            
            var prefabContainer = MainController.Instance.BravatorContainer;
            var bossSpawnPlacePrefab = PrefabBundleLoader
                .GetPrefab<BossSpawnPlacePrefab>(bossSpawnPlaceModel.SpawnPlacePrefabName);
            BossSpawnPlace = UnityEngine.Object.Instantiate(
                bossSpawnPlacePrefab, 
                Map2DHelper.ConvertToMapPoint(mission.BossSpawnLocation),
                Quaternion.identity);
            BossSpawnPlace.transform.SetParent(prefabContainer.BossStuffContainer);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The null-conditional call lets teardown continue when the UI messenger instance is
            // already null.
            UiMessenger.Instance?.Remove(UiEvent.PrefabDisposed, this);
            if (Core.MissionEnvironment.IsActive)
            {
                Core.MissionEnvironment.MissionMessenger.OnBravatorGroupSpawned -= OnBravatorGroupSpawned;
            }
        }
    }
}
