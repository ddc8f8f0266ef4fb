/*
 * Keeps scene-side records of castles and their 2D castle parts, driven by mission messenger
 * events. A new castle part gets a 2D prefab from the main controller's container and an events
 * mediator, and then a 3D obstacle from the building controller. Added or united castles are
 * stored by id and update the flag animations of their corner towers.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;

using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData.Enums;

using SceneMain.Components;
using SceneMain.Mediators;
using SceneMain.Prefabs;

#endregion

namespace SceneMain
{
    public class CastleController : MissionMonoBehaviour, IOnMissionCastleAddedConsumer, IOnMissionCastlesUnitedConsumer, IMissionEventConsumer<CastlePartAddedEventArgs>
    {
        public readonly Dictionary<Guid, CastlePrefab> Castles = new Dictionary<Guid, CastlePrefab>();
        public readonly Dictionary<Guid, BaseCastlePart2DPrefab> CastleParts2D = new Dictionary<Guid, BaseCastlePart2DPrefab>();

        public override void Awake()
        {
            base.Awake();
            Core.MissionEnvironment.MissionMessenger.Register(MissionEvent.OnCastlePartAdd, this);
        }

        public void Consume(CastlePartAddedEventArgs eventArgs)
        {
            var castlePart = eventArgs.CastlePart;
            // The 2D prefab must exist before AddCastlePart3D, which reads its Building and
            // assigns its Wall.
            BaseCastlePart2DPrefab castlePart2DPrefab = MainController.Instance.CastlePartsContainer.Create(castlePart);
            castlePart.SetEventsMediator(new BuildingEventsMediator(castlePart2DPrefab));
            this.CastleParts2D.Add(castlePart.Id, castlePart2DPrefab);
            MainController.Instance.BuildingController.AddCastlePart3D(castlePart2DPrefab);
        }

        public void OnMissionCastleAdded(Castle castle)
        {
            var castlePrefab = new CastlePrefab(castle);
            // Dictionary.Add throws if a castle with this id is already stored.
            this.Castles.Add(castle.Id, castlePrefab);
            this.UpdateCastleTowers(castle);
        }

        public void OnMissionCastlesUnited(Castle newCastle, Guid[] castleIds)
        {
            // The merged castle is stored first, then the ids of the castles it replaced are
            // dropped; ids that are not stored are skipped.
            this.OnMissionCastleAdded(newCastle);
            foreach (var castleId in castleIds)
            {
                if (this.Castles.ContainsKey(castleId))
                {
                    this.Castles.Remove(castleId);
                }
            }
        }

        private void UpdateCastleTowers(Castle castle)
        {
            // Each corner connection pairs a corner with a value passed to the tower at that
            // corner; corners without a tower are skipped, and a tower missing from
            // TowerController.Towers makes the indexer throw.
            foreach (var corner in CornerHelper.GetCastleCornerConnections(castle, true))
            {
                Tower tower = castle.Towers.FirstOrDefault(x => x.Corner != null && x.Corner.Equals(corner.Key));
                if (tower != null)
                {
                    MainController.Instance.TowerController.Towers[tower.Id].UpdateFlagAnimation(corner.Value);
                }
            }
        }
    }
}
