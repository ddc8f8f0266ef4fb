/*
 * Forwards building events to a BaseBuildingPrefab, the mediator's only state. Disposal,
 * resurrection, healing and model changes are accepted but do nothing.
 */
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces.Mediators;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Interfaces;

namespace SceneMain.Mediators
{
    public class BuildingEventsMediator : IBaseBuildingMediator
    {
        private readonly BaseBuildingPrefab _prefab;

        public BuildingEventsMediator(BaseBuildingPrefab prefab)
        {
            _prefab = prefab;
        }

        public void OnRevealed()
        {
            _prefab.OnRevealed();
        }

        public void OnDisposed()
        {
        }

        public void OnRestored()
        {
            _prefab.OnRestored();
        }

        public void OnResurrected()
        {
        }

        public void OnDestroyed()
        {
            // Normal and forced destruction reach separate prefab handlers.
            _prefab.OnDestroyed();
        }

        public void OnForceDestroyed()
        {
            _prefab.OnForceDestroyed();
        }

        public void OnHealed()
        {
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
            // Only a prefab that implements IPrefabWithContract shows a contract flag; other
            // prefabs ignore the call.
            if (_prefab is IPrefabWithContract prefab)
            {
                prefab.AddContractFlag();
            }
        }

        public void TradePluginActivated()
        {
            // Activating the trade plugin re-runs the prefab's counter setup.
            _prefab.InitCounters();
        }
    }
}
