/*
 * Places connector pieces on fence corners when a tile with nomad land sides is added. For each
 * new building of type Fence, the two corners given by its location and tile rotation each get a
 * connector from a container keyed by corner. A newly activated connector is initialized with that
 * fence, while one already at the corner has the fence added as a neighbour. The controller
 * registers for TileAdded in its constructor and unregisters on dispose when the messenger still
 * exists.
 */
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using SceneMain.Containers;
using SceneMain.Prefabs;
using Utils;

namespace SceneMain
{
    public class FenceController :
        BaseEntity,
        IConsumer<TileAddedEventArgs, MissionEvent>
    {
        /// <summary>
        /// The bundle path used to load the connector prefab once, in the constructor.
        /// </summary>
        private const string FenceConnectorPrefabName = "fence_side/fence_connector";

        private readonly EntityPrefabContainerWithId<FenceConnectorPrefab, Corner> _connectors;

        public FenceController(GameObjectFactory gameObjectFactory)
        {
            var connectorPrefab = PrefabBundleLoader.GetPrefab<FenceConnectorPrefab>(FenceConnectorPrefabName);
            
            _connectors = new EntityPrefabContainerWithId<FenceConnectorPrefab, Corner>(
                () => gameObjectFactory.InstantiateObject(connectorPrefab));
            
            Core.MissionEnvironment.MissionMessenger.Register<TileAddedEventArgs>(MissionEvent.TileAdded, this);
        }
        
        public void Consume(TileAddedEventArgs eventArgs)
        {
            var tile = eventArgs.Tile;
            // Tiles without nomad land sides produce no connectors, even if they contain fences.
            if (!tile.HasNomadLandSides)
            {
                return;
            }
            
            foreach (var building in eventArgs.NewBuildings)
            {
                if (building.EntityType != EntityType.Fence)
                {
                    continue;
                }
                
                // Each fence gives two corners, and both ends get a connector.
                building.Location.GetCorners(building.TileBuilding.Rotation, out var corner1, out var corner2);
                
                var fence = (Building) building;
                
                UpdateOrCreateConnector(corner1, fence);
                UpdateOrCreateConnector(corner2, fence);
            }
        }

        /// <summary>
        /// When activation fails, the out value is used as the connector already at that corner.
        /// For example, two fences sharing a corner: the first one activates and calls Init, the
        /// second calls AddNbrFence on the same connector.
        /// </summary>
        private void UpdateOrCreateConnector(Corner corner, Building fence)
        {
            if (_connectors.TryActivateItem(corner, out var connector))
            {
                connector.Init(corner, fence);
            }
            else
            {
                connector.AddNbrFence(fence);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();

            // Guards against the messenger already being gone when this object is disposed.
            if (Core.MissionEnvironment.MissionMessenger != null)
            {
                Core.MissionEnvironment.MissionMessenger.Remove(MissionEvent.TileAdded, this);
            }
        }
    }
}
