/*
 * Creates the scene objects for towers. When the mission reports a new tower, a TowerPrefab is
 * instantiated under Container, given a TowerEventsMediator, and stored in Towers by the tower's
 * Id. Callers use InstantiateObstacle to build a tower's obstacle with aiming and activation
 * components, and CreateTowerRangePrefab to make a range highlight.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Helpers;
using SceneMain.Components;
using SceneMain.Mediators;
using SceneMain.Prefabs;
using SceneMain.Prefabs._3D;
using UnityEngine;
using Utils;
using Utils.UtilComponents;
using SceneMainCore = Core;

namespace SceneMain
{
	public class TowerController : MonoBehaviour
	{
		/// <summary>
		/// Towers by Id; Dictionary.Add throws if a second tower arrives with the same Id.
		/// </summary>
		public readonly Dictionary<Guid, TowerPrefab> Towers = new Dictionary<Guid, TowerPrefab>();

		public Transform Container;
		public Sprite RangeImage;

		public void Awake()
		{
			// Towers added before this subscription are never instantiated here.
			SceneMainCore.MissionEnvironment.MissionMessenger.OnTowerAdded += OnMissionTowerAdded;
		}

		public AimComponent InstantiateObstacle(Tower tower)
		{
			string obstacleCode = tower.BuildingModel.ObstacleCode;

			Vector3 position = tower.Position.ConvertToMap();
			var obstacleObject = MainController.Instance.BuildingController.InstantiateObstacle(obstacleCode, Quaternion.identity, position, tower.BuildingModel.Type);
			obstacleObject.AddComponent<AimComponent>();
			var aimComponent = obstacleObject.GetComponent<AimComponent>();
			aimComponent.Init(tower);

			obstacleObject.AddComponent<AliveObstacleActivationComponent>();
			var aliveObstacleActivationComponent = obstacleObject.GetComponent<AliveObstacleActivationComponent>();
			// Registered under the tower's Id before Init; a second obstacle for the same tower
			// makes Add throw.
			MainController.Instance.BuildingController.AliveObstacleActivationComponents.Add(tower.Id, aliveObstacleActivationComponent);
			aliveObstacleActivationComponent.Init(tower);
			return aimComponent;
		}

		public BuildingHighlightComponent CreateTowerRangePrefab()
		{
			BuildingHighlightComponent prefab = (Resources.Load("TowerRange") as GameObject).GetComponent<BuildingHighlightComponent>();

			var spriteRenderer = prefab.GetComponent<SpriteRenderer>();
			// The sprite is set on the loaded prefab before Instantiate, so the copy carries it.
			// It is looked up by RangeImage's name in the atlas that matches the renderer's
			// sorting layer.
			spriteRenderer.sprite = MainController.Instance.AtlasController.GetAtlas(spriteRenderer.sortingLayerName).GetSprite(RangeImage.name);

			var component = Instantiate(prefab);
			return component;
		}

		private void OnMissionTowerAdded(Tower tower)
		{
			TowerPrefab towerPrefab = Instantiate(PrefabBundleLoader.GetPrefab<TowerPrefab>(nameof(TowerPrefab)), tower.Position.ConvertToMapPoint(), Quaternion.identity);
			// Passing false keeps the position given to Instantiate as the local position under
			// Container.
			towerPrefab.transform.SetParent(Container, false);
			towerPrefab.Init(tower);

			var mediator = new TowerEventsMediator(towerPrefab);
			tower.SetEventsMediator(mediator);
			Towers.Add(tower.Id, towerPrefab);
		}
	}
}
