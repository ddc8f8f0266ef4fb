/*
 * Spawns and tracks the scene objects for buildings: each building gets a 2D prefab under
 * Container and, when it has an obstacle, a 3D obstacle whose activation component is stored by
 * building id. Buildings arrive on mission init (villages, then wonders that carry a building),
 * through the building-added event, wonder-added messages, AddVaults and castle parts, and all go
 * through AddBuilding or the obstacle builder. Placement drafts are pooled in two containers under
 * DraftBuldingsContainer: ResetDrafts hides them and builds one draft per building of a tile, and
 * a mission redraw hides them again. DestroyBuilding removes the 2D prefab and the tracked
 * obstacle by id.
 */
namespace SceneMain
{
    using System;
    using System.Collections.Generic;

    using Components;

    using Containers;

    using Mediators;

    using Messengers;

    using Bravator.Core.Common;
    using Bravator.Core.Common.Extensions;
    using Bravator.Core.Domain;
    using Bravator.Core.Domain.EventArguments;
    using Bravator.Core.Domain.Extensions;
    using Bravator.Core.Domain.Health;
    using Bravator.Core.Domain.Interfaces;
    using Bravator.Core.Domain.Interfaces.Mediators;
    using Bravator.Core.Domain.Messengers;
    using Bravator.Core.Domain.Messengers.MissionConsumers;
    using Bravator.Core.Domain.Relics;
    using Bravator.Core.Domain.Wonders;
    using Bravator.Core.Extensions;
    using Bravator.Core.GameData;
    using Bravator.Core.GameData.Enums;
    using Bravator.Core.GameData.Models;

    using Prefabs;
    using Prefabs._3D;
    using Prefabs.Buildings;
    using Prefabs.Interfaces;

    using UnityEngine;

    using Utils;

    public class BuildingController : MissionMonoBehaviour, IOnMissionRedrawnConsumer, IOnMissionInitConsumer, IMissionEventConsumer<WonderAddedEventArgs>
    {
        /// <summary>
        /// Keyed by building id and filled only for buildings that are alive entities and have an
        /// obstacle, so a building can be in Buildings without an entry here.
        /// </summary>
        public readonly Dictionary<Guid, AliveObstacleActivationComponent> AliveObstacleActivationComponents =
            new Dictionary<Guid, AliveObstacleActivationComponent>();

        /// <summary>
        /// Holds the 2D prefab of every building passed to AddBuilding, keyed by building id; a
        /// second AddBuilding with the same id throws because Dictionary.Add rejects duplicate
        /// keys.
        /// </summary>
        public readonly Dictionary<Guid, ISelectableBuildingPrefab> Buildings =
            new Dictionary<Guid, ISelectableBuildingPrefab>();

        [SerializeField]
        private SpriteRenderer _crown;

        public Transform Container;

        /// <summary>
        /// Pool of non-road drafts keyed by prefab name; roads use the unkeyed pool below, and both
        /// pools parent their objects under DraftBuldingsContainer.
        /// </summary>
        private UniqueObjectDictionaryContainer<string, ISelectableBuildingPrefab> _draftBuildingsContainer;

        private EntityPrefabContainer<RoadPartPrefab> _draftRoadsContainer;
        public Transform DraftBuldingsContainer;

        public override void Awake()
        {
            base.Awake();
            // The draft pools are created here, so ResetDrafts, HideDrafts and the draft methods
            // must not run before Awake.
            this._draftBuildingsContainer = new UniqueObjectDictionaryContainer<string, ISelectableBuildingPrefab>(
                this.DraftBuldingsContainer,
                GameObjectActivationMode.SettingActive);

            this._draftRoadsContainer = new EntityPrefabContainer<RoadPartPrefab>(this.DraftBuldingsContainer);

            // Added buildings come in through this event, while wonders come through the messenger
            // registration on the next line and arrive in Consume.
            Core.MissionEnvironment.MissionMessenger.OnBuildingAdded += this.OnBuildingAdded;
            Core.MissionEnvironment.MissionMessenger.Register(MissionEvent.OnWonderAdded, this);
        }

        public void OnMissionInit()
        {
            // Villages are added before wonders, and both go through AddBuilding so their
            // obstacles and mediators are set up the same way.
            foreach (var village in Core.MissionEnvironment.VillageService.Villages)
            {
                this.AddBuilding(village);
            }

            foreach (var wonder in Core.MissionEnvironment.WonderService.Wonders)
            {
                if (wonder is IWonderWithBuilding wonderWithBuilding)
                {
                    this.AddBuilding(wonderWithBuilding.Building);
                }
            }
        }

        /// <summary>
        /// Builds the 3D obstacle for a castle part whose 2D prefab already exists and links it as
        /// the part's Wall, which ends up null when the part has no obstacle or is not an alive
        /// entity.
        /// </summary>
        public void AddCastlePart3D(BaseCastlePart2DPrefab castlePartPrefab)
        {
            var obstacle = this.InstantiateObstacle(castlePartPrefab.Building, castlePartPrefab.Building.BuildingModel.Type);
            castlePartPrefab.Wall = obstacle;
        }

        /// <summary>
        /// Returns one draft per building of the tile in the tile's order; all earlier drafts are
        /// hidden first so only the current tile's drafts remain visible.
        /// </summary>
        public List<IBuildingPrefab> ResetDrafts(TileModel tileModel, Rotation rotation, Point location, bool isSuitable)
        {
            this.HideDrafts();
            List<IBuildingPrefab> buildings = new List<IBuildingPrefab>();
            foreach (var buildingModel in tileModel.Buildings)
            {
                var tileBuilding = new TileBuilding(buildingModel, rotation);
                IBuildingPrefab buildingPrefab;
                // The type comes from the game data catalog by building code, not from the tile
                // model, and decides which pool supplies the draft.
                if (GameDataManager.Instance.Buildings.GetItem(buildingModel.BuildingCode).Type != BuildingType.Road)
                {
                    buildingPrefab = this.CreateBuildingDraft(location, tileBuilding, isSuitable);
                }
                else
                {
                    IBuildingPrefab roadBuildingPrefab = this.CreateRoadPartDraft(location, tileBuilding, isSuitable);
                    buildingPrefab = roadBuildingPrefab;
                }

                buildings.Add(buildingPrefab);
            }

            return buildings;
        }

        public IBuildingPrefab CreateBuildingDraft(Point location, TileBuilding tileBuilding, bool isSuitable = true)
        {
            var buildingDraft = new BuildingDraft(location, tileBuilding);
            var prefabName = buildingDraft.GetBuildingPrefabName();
            // The factory lambda instantiates a fresh copy of the named prefab from the bundle for
            // the pool.
            var buildingPrefab = this._draftBuildingsContainer.ActivateItem(
                prefabName,
                () => InitDraftPrefab<BaseBuildingPrefab>(prefabName));
            buildingPrefab.transform.position = (Vector3)Utils.Map2DHelper.ConvertToMapPoint(location);
            // isSuitable is inverted here, so an unsuitable location passes true as the third
            // argument; road drafts do the same.
            buildingPrefab.Init(buildingDraft, prefabName, !isSuitable);
            return buildingPrefab;
        }

        private RoadPartPrefab CreateRoadPartDraft(Point location, TileBuilding tileBuilding, bool isSuitable)
        {
            var roadPartDraft = new RoadPartDraft(location, tileBuilding);
            var prefabName = roadPartDraft.GetBuildingPrefabName();
            var roadPartPrefab =
                this._draftRoadsContainer.ActivateItem(() => InitDraftPrefab<RoadPartPrefab>(prefabName));
            roadPartPrefab.transform.position = (Vector3)Utils.Map2DHelper.ConvertToMapPoint(roadPartDraft.Location);
            roadPartPrefab.Init(roadPartDraft, !isSuitable);
            return roadPartPrefab;
        }

        /// <summary>
        /// Only wonders that carry a building get a scene object; other wonders are ignored.
        /// </summary>
        public void Consume(WonderAddedEventArgs eventArgs)
        {
            if (eventArgs.Wonder is IWonderWithBuilding wonderWithBuilding)
            {
                this.AddBuilding(wonderWithBuilding.Building);
            }
        }

        private static T InitDraftPrefab<T>(string prefabName)
            where T : MonoBehaviour
        {
            return Instantiate(Utils.PrefabBundleLoader.GetPrefab<T>(prefabName));
        }

        public void HideDrafts()
        {
            this._draftBuildingsContainer.Clear();
            this._draftRoadsContainer.Clear();
        }

        public void ShowMainBuildingCrown(Point location)
        {
            // The crown sits one world unit above the map point of the location, e.g. a location
            // mapping to (4, 2) puts it at (4, 3).
            this._crown.transform.position = Utils.Map2DHelper.ConvertToMapPoint(location) + Vector2.up;
            this._crown.gameObject.SetActive(true);
        }

        public void HideMainBuildingCrown()
        {
            // While the controller is disposing the call does nothing, so the crown object is not
            // touched during teardown.
            if (this.IsDisposing)
            {
                return;
            }
            this._crown.gameObject.SetActive(false);
        }

        /// <summary>
        /// Tile buildings use their tile-specific prefab name and other buildings fall back to
        /// GetBuildingDefaultPrefabName.
        /// </summary>
        public void AddBuilding(IBuilding building)
        {
            string prefabName;
            if (building is ITileBuilding tileBuilding)
            {
                prefabName = tileBuilding.GetBuildingPrefabName();
            }
            else
            {
                prefabName = building.GetBuildingDefaultPrefabName();
            }

            var prefab = Utils.PrefabBundleLoader.GetPrefab<BaseBuildingPrefab>(prefabName);
            // The 2D prefab is placed at the building position converted to map space, while its
            // 3D obstacle uses the raw position.
            Vector2 position = Utils.Map2DHelper.ConvertToMap(building.Position.ToVector3());

            var spawnedPrefab = Instantiate(prefab, position, Quaternion.identity);
            spawnedPrefab.transform.SetParent(this.Container.transform);
            // Init gets the loaded prefab's name rather than the instance name, which Unity
            // suffixes with (Clone).
            spawnedPrefab.Init(building, prefab.name, false);

            // A null result leaves Wall unassigned, as happens for buildings without an obstacle
            // or that are not alive entities.
            var aliveObstacleActivation = this.InstantiateObstacle(building, building.BuildingModel.Type);
            if (aliveObstacleActivation != null)
            {
                spawnedPrefab.Wall = aliveObstacleActivation;
            }

            // The mediator, chosen by prefab type, is handed to the domain building so its events
            // reach this prefab; the id is registered only after that.
            var entityEventsMediator = GetEntityEventsMediator(spawnedPrefab);
            building.SetEventsMediator(entityEventsMediator);
            this.Buildings.Add(building.Id, spawnedPrefab);
        }

        /// <summary>
        /// Village prefabs get a VillageEventMediator and every other prefab gets a
        /// BuildingEventsMediator.
        /// </summary>
        private static IBaseEntityEventsMediator GetEntityEventsMediator(BaseBuildingPrefab prefab)
        {
            IBaseEntityEventsMediator entityEventsMediator;

            if (prefab is VillagePrefab villagePrefab)
            {
                entityEventsMediator = new VillageEventMediator(villagePrefab);
            }
            else
            {
                entityEventsMediator = new BuildingEventsMediator(prefab);
            }

            return entityEventsMediator;
        }

        /// <summary>
        /// Returns null both when there is no obstacle and when the building is not an
        /// IAliveEntity, although in the second case an obstacle object is still created, so
        /// callers cannot tell the two cases apart.
        /// </summary>
        private AliveObstacleActivationComponent InstantiateObstacle(ITileEntityWithObstacle building, BuildingType buildingType)
        {
            if (building.Obstacle == null)
                return null;

            Quaternion quaternion = building.Obstacle.Rotation.GetQuaternion();
            Vector3 position = building.Position.ToVector3();

            // create obstacle
            GameObject obstacleGameObject = this.InstantiateObstacle(building.Obstacle.PrefabName, quaternion, position, buildingType);

            // The aim, relic and activation components are added to the child object returned by
            // the other overload, not to the prefab root.
            if (building is IAttackTarget attackTarget) // add aim component
            {
                obstacleGameObject.AddComponent<AimComponent>();
                obstacleGameObject.GetComponent<AimComponent>().Init(attackTarget);
            }

            if (building is RelicBuilding relicBuilding) // add object that handles counting and registering active component,
            {
                obstacleGameObject.AddComponent<RelicObstacleComponent>().Init(obstacleGameObject, relicBuilding);
            }

            if (building is IAliveEntity aliveEntity) // add object that activates obstacle when is alive
            {
                var aliveObstacleActivation = obstacleGameObject.AddComponent<AliveObstacleActivationComponent>();
                // Registration happens before Init, and Dictionary.Add throws if this building id
                // already has an entry.
                this.AliveObstacleActivationComponents.Add(building.Id, aliveObstacleActivation);
                aliveObstacleActivation.Init(aliveEntity);
                return aliveObstacleActivation;
            }

            return null;
        }

        /// <summary>
        /// Instantiates the named obstacle prefab under Container and returns its first child,
        /// which must exist or GetChild(0) throws; only that child's layer is set, Fences3D for
        /// fences and Buildings3D for every other type.
        /// </summary>
        public GameObject InstantiateObstacle(string obstaclePrefabName, Quaternion quaternion, Vector3 position, BuildingType buildingType)
        {
            GameObject instantiatedWallPrefab = Instantiate(Utils.PrefabBundleLoader.GetPrefab<GameObject>(obstaclePrefabName), position, quaternion);
            instantiatedWallPrefab.transform.SetParent(this.Container);

            GameObject child = instantiatedWallPrefab.transform.GetChild(0).gameObject;
            if (buildingType == BuildingType.Fence)
            {
                child.layer = UiConstants.Layers.Fences3D;
            }
            else
            {
                child.layer = UiConstants.Layers.Buildings3D;
            }

            return child;
        }

        /// <summary>
        /// Each vault in the mission data goes through AddBuilding, so calling this twice for the
        /// same vaults throws on duplicate ids.
        /// </summary>
        public void AddVaults()
        {
            foreach (var vault in Core.MissionEnvironment.MissionDataManager.Vaults.Values)
            {
                this.AddBuilding(vault);
            }
        }

        private void OnBuildingAdded(object sender, BuildingAddedEventArgs eventArgs)
        {
            this.AddBuilding(eventArgs.Building);
        }

        /// <summary>
        /// The static card ids are not read; a redraw only hides drafts and clears the global
        /// selection.
        /// </summary>
        public void OnMissionRedraw(List<Guid> staticCardIds)
        {
            this.HideDrafts();
            GlobalSelectObserver.ClearSelection();
        }

        /// <summary>
        /// Ids missing from either dictionary are skipped, and only obstacles tracked in
        /// AliveObstacleActivationComponents are destroyed here.
        /// </summary>
        public void DestroyBuilding(Guid buildingId)
        {

            if (this.Buildings.TryGetValue(buildingId, out var building))
            {
                Destroy(building.gameObject);
            }

            if (this.AliveObstacleActivationComponents.TryGetValue(buildingId, out var aliveObstacleActivationComponent))
            {
                Destroy(aliveObstacleActivationComponent.gameObject);
            }

            this.Buildings.Remove(buildingId);

            this.AliveObstacleActivationComponents.Remove(buildingId);
        }
    }
}
