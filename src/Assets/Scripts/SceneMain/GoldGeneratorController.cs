/*
 * Shows the mission's gold generators as views drawn from a prefab container and placed on map
 * points. A generator is spawned when the mission reports it added, or reports it changed while it
 * has no view. Its view is deactivated when the messenger reports it destroyed, or when its
 * ProcessTick returns true on a gold tick. _occupiedPoints records the map point each shown
 * generator took, so a new generator can move to a free alternative point instead of stacking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using MissionConsumers = Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.Gameplay.MissionEntities;
using SceneMain.Components;
using SceneMain.Containers;
using SceneMain.Helpers;
using SceneMain.Prefabs.Ui;
using UnityEngine;
using Utils;

namespace SceneMain
{
	public class GoldGeneratorController
		: MissionMonoBehaviour
		, MissionConsumers.IOnMissionGoldGeneratorAddedConsumer
		, MissionConsumers.IOnMissionGoldGeneratorChangedConsumer
	{
		private readonly Dictionary<Guid, Point> _occupiedPoints = new Dictionary<Guid, Point>();
		private EntityPrefabContainerWithId<GoldGeneratorPrefab, Guid> _prefabContainer;
		
		public override void Awake()
		{
			base.Awake();
			var prefab = Utils.PrefabBundleLoader.GetPrefab<GoldGeneratorPrefab>("GoldGeneratorPrefab");
			_prefabContainer = new EntityPrefabContainerWithId<GoldGeneratorPrefab, Guid>(() => Instantiate(prefab), transform);
			MissionEnvironment.MissionMessenger.OnGoldTick += OnGoldTick;
			MissionEnvironment.MissionMessenger.OnGoldGeneratorDestroyed += OnGeneratorDestroyed;
		}

		private void OnGeneratorDestroyed(object sender, GoldGeneratorDestroyedEventArgs e)
		{
			DeactivateGoldGenerator(e.GeneratorId);
		}

		private void DeactivateGoldGenerator(Guid id)
		{
			_prefabContainer.TryDeactivateItem(id, out _);
			_occupiedPoints.Remove(id);
		}

		public void OnGoldGeneratorAdded(IGoldGeneratorWithLocation goldGenerator, Point location, Point[] alternativeLocations)
		{
			SpawnGoldGenerator(goldGenerator, location, alternativeLocations);
		}
		
		public void OnGoldGeneratorChanged(IGoldGeneratorWithLocation goldGenerator)
		{
			if (_prefabContainer.TryGetActiveItem(goldGenerator.Id, out var generator))
			{
				generator.UpdateView();
			}
			else
			{
				// A change for a generator with no active view spawns it, using its own location
				// and alternative locations.
				SpawnGoldGenerator(goldGenerator, goldGenerator.Location, goldGenerator.AlternativeLocations);
			}
		}

		private void OnGoldTick()
		{
			// Ids are collected first and deactivated after the loop, so the active set isn't
			// changed while it is being enumerated.
			var idsToDeactivate = new List<Guid>();
			foreach (var generator in _prefabContainer.ActiveItems)
			{
				if (generator.Value.ProcessTick())
				{
					idsToDeactivate.Add(generator.Key);
				}
			}
			foreach (var id in idsToDeactivate)
			{
				DeactivateGoldGenerator(id);
			}
		}
		
		private void SpawnGoldGenerator(IGoldGeneratorWithLocation goldGenerator, Point location, Point[] alternativeLocations)
		{
			var position = GetPosition(location, alternativeLocations);
			var generator = _prefabContainer.ActivateItem(goldGenerator.Id);
			generator.Init(goldGenerator, position);
			var pos2D = Map2DHelper.ConvertToMapPoint(position);
			// дополнительное смещение
			var localposition = new Vector2(pos2D.x + (1 - UnityEngine.Random.value) * 0.1f, pos2D.y - UnityEngine.Random.value * 0.3f);
			generator.transform.localPosition = localposition;
			// Dictionary.Add throws if the id is already present, so an id must be deactivated
			// before it can be spawned again.
			_occupiedPoints.Add(goldGenerator.Id, position);
		}

		private Point GetPosition(Point preferredPosition, IList<Point> alternativePositions)
		{
			// Example: preferred (2,3) is taken and the alternatives are (2,3) and (4,5); (4,5) is
			// free, so it is returned. If no alternative is free, or none are given, the preferred
			// point is used even when it is occupied.
			if (_occupiedPoints.Values.Contains(preferredPosition) 
			    && alternativePositions != null 
			    && alternativePositions.Except(_occupiedPoints.Values).Any())
			{
				return alternativePositions.Except(_occupiedPoints.Values).First();
			}

			return preferredPosition;
		}
	}
}
