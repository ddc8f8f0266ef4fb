/*
 * Links a road part to its RoadPartPrefab while filling the whole building mediator interface.
 * Only building state changes reach the prefab. Every other event is a no-op, including
 * destruction, reveal and contract flags, so the prefab never learns of them through this
 * mediator.
 */
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces.Mediators;
using SceneMain.Prefabs;

namespace SceneMain.Mediators
{
    public class RoadPartEventsMediator : IBaseBuildingMediator
    {
        private readonly RoadPartPrefab _prefab;

        public RoadPartEventsMediator(RoadPartPrefab prefab)
        {
            _prefab = prefab;
        }

        public void OnModelChanged()
        {
        }

        public void OnBuildingStateChanged(BuildingState oldState)
        {
            _prefab.OnBuildingStateChanged(oldState);
        }
        
        public void BecomeContractFlagCarrier()
        {
        }

        public void TradePluginActivated()
        {
        }

        public void OnRevealed()
        {
        }

        public void OnDisposed()
        {
        }

        public void OnRestored()
        {
        }

        public void OnResurrected()
        {
        }

        public void OnDestroyed()
        {
        }

        public void OnForceDestroyed()
        {
        }

        public void OnHealed()
        {
        }
    }
}
