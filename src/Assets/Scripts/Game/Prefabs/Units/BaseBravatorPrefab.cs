/*
 * Adds 3D body behaviour for bravator and boss units on top of the shared body prefab. Init stores
 * the unit as IBravatorUnit. For a base bravator with AvoidAoe, it attaches a
 * DynamicCollisionComponent. For a boss that is not also a base bravator, it subscribes to
 * teleport events, and to hide and unhide events when it is a regular boss with a UnitCollider.
 * The dynamic collider follows two inputs: the flag set through ChangeDynamicColliderStatus and
 * whether the obstacle collider is enabled. A change to either input goes through
 * UpdateDynamicCollider. OnDestroy removes the boss handlers.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.Helpers;
using SceneMain.Components;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;


namespace SceneMain.Prefabs.Units
{
    public abstract class BaseBravatorPrefab : BaseUnitWithBodyPrefab, IPrefabWithDynamicCollider
    {
        private IBravatorUnit _unit;
        private DynamicCollisionComponent _dynamicCollisionComponent;
        /// <summary>
        /// Requested state only; the component is active only while this is true and UnitCollider
        /// is also enabled.
        /// </summary>
        private bool _dynamicColliderIsActive;

        public override void Init<T>(IUnit unit, T unitMirror)
        {
            base.Init(unit, unitMirror);

            _unit = (IBravatorUnit)unit;

            // Other bravator units keep _unit but get no collision component and no event wiring.
            if (_unit is not IBaseBravatorUnit && _unit is not IBravatorBossUnit)
            {
                return;
            }

            if (_unit is IBaseBravatorUnit baseBravatorUnit && baseBravatorUnit.AvoidAoe)
            {
                gameObject.AddComponent<DynamicCollisionComponent>();

                // The component is fetched right after it is added, then initialised with a random
                // value between 0.25 and 0.5, then 2.0 and true.
                _dynamicCollisionComponent = gameObject.GetComponent<DynamicCollisionComponent>();
                _dynamicCollisionComponent.Init(RandomHelper.Randomize(0.25f, 0.5f), 2.0f, true);
            }
            else if (_unit is IBravatorBossUnit bravatorBossUnit && _unit is not IBaseBravatorUnit)
            {
                // Hide and unhide handlers toggle UnitCollider, so they are attached only when a
                // collider is assigned.
                if (bravatorBossUnit is IRegularBossUnit regularBoss && UnitCollider != null)
                {
                    regularBoss.OnHided += Hided;
                    regularBoss.OnUnHided += UnHided;
                }

                bravatorBossUnit.OnTeleported += BossTeleported;
            }
        }

        private void BossTeleported(Vector2 position)
        {
            // A teleport moves the transform at once, and UpdateMirror then moves the 2D mirror to
            // the same map point.
            transform.position = MapHelper.ConvertV2ToV3(position);
            UpdateMirror();
        }


        public void ChangeDynamicColliderStatus(bool colliderIsActive)
        {
            // The flag is kept even when there is no component, but it only has an effect once a
            // component exists.
            _dynamicColliderIsActive = colliderIsActive;

            if (_dynamicCollisionComponent != null)
            {
                UpdateDynamicCollider();
            }
        }

        private void UnHided()
        {
            ObstacleColliderSetActive(true);
        }

        private void Hided()
        {
            ObstacleColliderSetActive(false);
        }


        protected override void ObstacleColliderSetActive(bool setActive)
        {
            base.ObstacleColliderSetActive(setActive);

            if (_dynamicCollisionComponent != null)
            {
                UpdateDynamicCollider();
            }
        }

        private void UpdateDynamicCollider()
        {
            // A disabled obstacle collider always wins. For example, if the flag is true and the
            // boss hides, the component deactivates. On unhide it activates again, because the
            // flag is still true.
            if (UnitCollider.enabled)
            {
                if (_dynamicColliderIsActive)
                {
                    _dynamicCollisionComponent.Activate();
                }
                else
                {
                    _dynamicCollisionComponent.Deactivate();
                }
            }
            else
            {
                _dynamicCollisionComponent.Deactivate();
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            if (_unit is null)
            {
                return;
            }
            
            // Removing a handler that was never added, such as for a boss without a collider,
            // leaves the event unchanged.
            if (_unit is IBravatorBossUnit bravatorBoss)
            {
                if (bravatorBoss is IRegularBossUnit regularBoss)
                {
                    regularBoss.OnHided -= Hided;
                    regularBoss.OnUnHided -= UnHided;
                }

                bravatorBoss.OnTeleported -= BossTeleported;
            }
        }
    }
}
