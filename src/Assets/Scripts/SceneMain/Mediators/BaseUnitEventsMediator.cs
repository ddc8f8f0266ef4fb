/*
 * Routes a unit's events to two prefabs, a BaseUnitPrefab and a BaseUnitPrefab2D. Most events
 * reach only the 2D prefab. Destruction and disposal reach both. Collider changes reach the first
 * prefab only when it implements the matching collider interface. RemovePrefab and RemovePrefab2D
 * set flags that OnDisposed reads, so either must be called before OnDisposed for disposal to skip
 * that prefab.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Interfaces.Mediators;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Units;
using SceneMain.Prefabs.Units.Unit2dPrefabs;

namespace SceneMain.Mediators
{
    public abstract class BaseUnitEventsMediator : IUnitEventsMediator
    {
        private readonly BaseUnitPrefab _prefab;
        private readonly BaseUnitPrefab2D _prefab2D;
        /// <summary>
        /// Set by RemovePrefab2D and RemovePrefab and never cleared, so once set, OnDisposed always
        /// skips the matching prefab.
        /// </summary>
        private bool _prefab2dDestroyed;
        private bool _prefabDestroyed;

        protected BaseUnitEventsMediator(BaseUnitPrefab prefab, BaseUnitPrefab2D prefab2D)
        {
            _prefab = prefab;
            _prefab2D = prefab2D;
        }

        public void OnDestroyed()
        {
            // Unlike OnDisposed, this calls both prefabs every time and ignores the removal flags;
            // the first prefab is called before the 2D one.
            _prefab.Destroyed();
            _prefab2D.Destroyed();
        }

        public void OnForceDestroyed()
        {
            _prefab2D.ForceDestroyed();
        }

        public void OnHealed()
        {
            _prefab2D.OnHealed();
        }

        public void OnDisposed()
        {
            if (!_prefab2dDestroyed)
            {
                _prefab2D.Disposed();
            }

            if (!_prefabDestroyed)
            {
                _prefab.Disposed();
            }
        }

        public void OnRestored()
        {
            _prefab2D.Restored();
        }

        public void OnResurrected()
        {
            _prefab2D.Resurrected();
        }

        public void OnObstacleColliderStatusChanged(bool colliderIsActive)
        {
            // A prefab without an obstacle collider ignores the change.
            if (_prefab is IPrefabWithObstacleCollider prefab)
            {
                prefab.ChangeObstacleColliderStatus(colliderIsActive);
            }
        }

        public void BecomeContractFlagCarrier()
        {
            // The 2D prefab type converts to IPrefabWithContract, so this check only guards
            // against a null _prefab2D.
            IPrefabWithContract prefab = _prefab2D;
            if (prefab != null)
            {
                prefab.AddContractFlag();
            }
        }

        public void RemoveContractFlag()
        {
            IPrefabWithContract prefab = _prefab2D;
            if (prefab != null)
            {
                prefab.RemoveContractFlag();
            }
        }

        public void OnDynamicColliderStatusChanged(bool colliderIsActive)
        {
            if (_prefab is IPrefabWithDynamicCollider prefab)
            {
                prefab.ChangeDynamicColliderStatus(colliderIsActive);
            }
        }

        public void RemovePrefab2D()
        {
            _prefab2dDestroyed = true;
        }

        public void OnDoctor(IHealInfo healInfo, IHealTarget target)
        {
            _prefab2D.OnDoctor(healInfo, target);
        }

        public void TryDrawEffect(string effectPrefab)
        {
            _prefab2D.TryDrawEffect(effectPrefab);
        }

        public void HideEffect(string effectPrefab)
        {
            _prefab2D.HideEffect(effectPrefab);
        }

        public void RemovePrefab()
        {
            _prefabDestroyed = true;
        }

        public void OnLocationChanged(Point location)
        {
            // The highlight component is optional; when it is absent, a location change has no
            // effect here.
            if (_prefab2D.HighlightComponent != null)
            {
                _prefab2D.HighlightComponent.UpdateCollider2D(location);
            }
        }

        public void OnRevealed()
        {
            _prefab2D.OnRevealed();
        }
    }
}
