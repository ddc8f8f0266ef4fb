/*
 * Moves a unit's physics body on every UI tick and keeps the domain unit and its 2D mirror in step
 * with it. Awake registers the prefab for UiTick. Each Consume pushes the transform position into
 * the unit, then moves the mirror. It then either drives the Rigidbody along the unit's move
 * direction or stops it and faces the current target. Init must run before the first tick, because
 * Consume reads Unit and UnitMirror. Buff events are forwarded to the mirror, and obstacle
 * collider changes go through a virtual hook that subclasses extend.
 */
using Bravator.Core.Domain.Buffs;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.Common.Extensions;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain.Prefabs.Units
{
    public abstract class BaseUnitWithBodyPrefab : BaseUnitPrefab, IPrefabWithObstacleCollider, IConsumer<UiTickEventArgs, UiEvent>
    {
        private IEntityWithTarget _entityWithTarget;
        private IMovingEntity _movingEntity;
        
        [SerializeField] protected Rigidbody Rigidbody;
        [SerializeField] protected Collider UnitCollider;

        public override void Init<T>(IUnit unit, T unitMirror)
        {
            // On re-init, the handlers are detached from the previous unit before base.Init
            // replaces Unit, so old buffs are not forwarded.
            if (Unit != null)
            {
                Unit.OnBuffAdded -= Unit_OnBuffAdded;
                Unit.OnBuffRemoved -= Unit_OnBuffRemoved;
            }
            
            base.Init(unit, unitMirror);

            _entityWithTarget = unit as IEntityWithTarget;
            _movingEntity = unit as IMovingEntity;

            // The starting collider state is taken from the domain unit.
            UnitCollider.enabled = Unit.ObstacleColliderIsActive;

            Unit.OnBuffAdded += Unit_OnBuffAdded;
            Unit.OnBuffRemoved += Unit_OnBuffRemoved;
        }

        private void Awake()
        {
            UiMessenger.Register(UiEvent.UiTick, this);
        }

        public void Consume(UiTickEventArgs eventArgs)
        {
            Unit.UpdatePosition(transform.position);
            UpdateMirror();

            Vector3 moveTo;
            
            // Movement needs a running game, a live unit, a moving entity with positive speed and
            // a direction. For example, speed 2, GameSpeed 1.5 and direction (1,0,0) give velocity
            // (3,0,0).
            if (MainController.Instance.GameSpeed > 0 && Unit.AliveState == AliveState.Alive && _movingEntity != null && _movingEntity.Speed > 0 &&
                _movingEntity.TryGetMoveMapDirection(out moveTo))
            {
                Rigidbody.velocity = moveTo * (_movingEntity.Speed * MainController.Instance.GameSpeed);
                Direction moveDir = moveTo.GetDirection();
                
                UnitMirror.RotateUnit(moveDir);
            }
            else
            {
                // When paused, dead or without a direction, the body stops.
                Rigidbody.velocity = Vector3.zero;

                // A stationary unit turns its mirror toward its target, if it has one.
                if (_entityWithTarget is { Target: not null })
                {
                    UnitMirror.RotateUnitToTarget(_entityWithTarget.Target);
                }
            }

            // The subclass hook runs after velocity and facing are set for this tick.
            OnUpdate();
        }

        protected virtual void OnUpdate()
        {
        }

        public override void Destroyed()
        {
            base.Destroyed();
            UnitMirror.Die();
        }

        private void Unit_OnBuffAdded(IBuff buff)
        {
            UnitMirror.OnBuffAdded(buff);
        }

        private void Unit_OnBuffRemoved(IBuff buff)
        {
            UnitMirror.OnBuffRemoved(buff);
        }

        public void ChangeObstacleColliderStatus(bool colliderIsActive)
        {
            ObstacleColliderSetActive(colliderIsActive);
        }


        protected virtual void ObstacleColliderSetActive(bool setActive)
        {
            UnitCollider.enabled = setActive;
        }
        
        public override void OnDestroy()
        {
            base.OnDestroy();

            // Unregistering stops further ticks reaching a destroyed prefab.
            UiMessenger.Remove(UiEvent.UiTick, this);


            Unit.OnBuffAdded -= Unit_OnBuffAdded;
            Unit.OnBuffRemoved -= Unit_OnBuffRemoved;
        }
    }
}
