/*
 * Forwards tower events to a TowerPrefab: strikes with their target and arrow damage info, blocked
 * attacks, element and model changes, building state changes and destruction. The other building
 * events are accepted but do nothing. These include restore, heal, reveal, contract flags and
 * forced destruction, so a forced destruction never reaches the prefab through this mediator.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs;

namespace SceneMain.Mediators
{
    public class TowerEventsMediator : ITowerEventMediator
    {
        private readonly TowerPrefab _prefab;

        public TowerEventsMediator(TowerPrefab prefab)
        {
            _prefab = prefab;
        }
        
        public void OnStrike(IAttackTarget attackTarget, IArrowDamageInfo damageInfo)
        {
            _prefab.OnStrike(attackTarget, damageInfo);
        }

        public void OnAttackBlocked()
        {
            _prefab.OnAttackBlocked();
        }

        public void ElementChanged(ElementCode elementCode)
        {
            _prefab.ElementChanged(elementCode);
        }

        public void OnModelChanged()
        {
            _prefab.OnModelChanged();
        }

        public void OnBuildingStateChanged(Bravator.Core.Domain.Enums.BuildingState oldState)
        {
            _prefab.OnBuildingStateChanged(oldState);
        }

        public void BecomeContractFlagCarrier()
        {
        }

        public void TradePluginActivated()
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
            // Normal destruction maps to the prefab's Destroyed method, while forced destruction
            // below is a no-op.
            _prefab.Destroyed();
        }

        public void OnForceDestroyed()
        {
        }
        
        public void OnHealed()
        {
        }
        
        public void OnDisposed()
        {
        }
        
        public void OnRevealed()
        {
        }
    }
}
