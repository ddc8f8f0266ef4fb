/*
 * Keeps scene-side lookups for mission roads and road parts, filled from mission events: a
 * completed road is wrapped in a RoadPrefab, and a newly added road part gets a prefab from the
 * RoadPartsContainer, both stored under their domain Id.
 */
using static Core.MissionEnvironment;
using System;
using System.Collections.Generic;
using Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using SceneMain.Mediators;
using SceneMain.Prefabs;
using UnityEngine;

namespace SceneMain
{
    public class RoadController : MonoBehaviour
    {
        public readonly Dictionary<Guid, RoadPrefab> Roads = new();
        public readonly Dictionary<Guid, RoadPartPrefab> RoadParts = new();

        private void Awake()
        {
            MissionMessenger.OnRoadCompleted += OnMissionRoadAdded;
            MissionMessenger.OnRoadPartAdded += OnRoadPartAdded;
        }

        private void OnMissionRoadAdded(object sender, RoadCompletedEventArgs eventArgs)
        {
            // Dictionary.Add throws if the same road Id is reported twice.
            Roads.Add(eventArgs.Road.Id, new RoadPrefab(eventArgs.Road));
        }
        
        private void OnRoadPartAdded(object sender, RoadPartAddedEventArgs eventArgs)
        {
            var domain = eventArgs.RoadPart;
            var prefab = MainController.Instance.RoadPartsContainer.Create(domain);
            // The mediator links the domain road part to its prefab so later domain events can
            // reach the scene object.
            domain.SetEventsMediator(new RoadPartEventsMediator(prefab));
            RoadParts.Add(domain.Id, prefab);
        }
        
        public void OnDestroy()
        {
            // Handlers are removed only while the mission environment is still active.
            if (MissionEnvironment.IsActive)
            {
                MissionMessenger.OnRoadCompleted -= OnMissionRoadAdded;
                MissionMessenger.OnRoadPartAdded -= OnRoadPartAdded;
            }
        }
    }
}
