/*
 * Drives a Unity Animator for 2D units whose poses are bool and trigger parameters. Playback speed
 * follows the unit's movement speed relative to its basic speed, scaled by the global animation
 * speed. It is recomputed whenever the unit's speed or the global setting changes. Animation mode
 * pins the speed to 1 until it is disabled. Death picks a trigger from the element of the last
 * damage.
 */
using System.Linq;
using GameData;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using SceneMain.Messengers;
using UnityEngine;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public abstract class BaseUnitPrefabWithRegularAnimator2D :
        BaseUnitPrefab2D,
        IConsumer<AnimationSpeedChangedEventArgs>
    {
        /// <summary>
        /// Kept separately from the base's private copy so speed and death data can be read here.
        /// </summary>
        private IUnit _entity;

        [SerializeField] protected Animator RegularAnimator;

        public override void Init(IUnit entity)
        {
            base.Init(entity);

            _entity = entity;
            if (entity is IMovingEntity movingEntity)
            {
                movingEntity.OnSpeedChanged += UnitOnSpeedChange;
            }

            UiMessenger.Instance.AnimationSpeedChangedEventHandler.Register(this);
        }

        protected void UpdateAnimationSpeed(float speed)
        {
            // Writes to the Animator are dropped once disposal has started.
            if (!IsDisposing)
            {
                RegularAnimator.speed = speed;
            }
        }

        public void SetCustomState(string parameterName, bool state)
        {
            if (!IsDisposing)
            {
                RegularAnimator.SetBool(parameterName, state);
            }
        }

        public void SetCustomTrigger(string triggerName)
        {
            if (!IsDisposing)
            {
                RegularAnimator.SetTrigger(triggerName);
            }
        }

        /// <summary>
        /// Action and idle are the two values of the single IdleState bool.
        /// </summary>
        public void ActionState()
        {
            SetCustomState("IdleState", false);
        }

        public void IdleState()
        {
            SetCustomState("IdleState", true);
        }

        public override void Cast(bool value)
        {
            RegularAnimator.SetBool("Cast", value);
        }

        public override void Die()
        {
            base.Die();
            // With no death animation list, the default die trigger is used. Otherwise the DieBy
            // pattern is filled with the last damage's element type when that type is listed, and
            // with DefaultAttack when it is not.
            var animationType = DefaultAnimations.Die;
            if (_entity.Data.DeathAnimationTypes != null)
            {
                var damageElementType =
                    DamageHelper.GetDamageElementType((_entity as BaseUnit)?.LastDamageSender);
                animationType = _entity.Data.DeathAnimationTypes.Contains(damageElementType)
                    ? string.Format(UnitAnimationStates.DieBy, damageElementType)
                    : string.Format(UnitAnimationStates.DieBy, DamageElementType.DefaultAttack);
            }

            SetCustomTrigger(animationType);
        }

        public void EnableAnimationMode()
        {
            // Animation mode ignores movement and global speed and plays at 1; disabling it
            // recomputes the mirrored speed at once.
            _animationMode = true;
            UpdateAnimationSpeed(1f);
        }

        public void DisableAnimationMode()
        {
            _animationMode = false;
            UpdateMirrorAnimationSpeed();
        }

        public override void RotateUnit(Direction direction)
        {
            base.RotateUnit(direction);
            // Front or back facing is a separate animator bool, apart from the horizontal flip
            // that the base sets.
            SetCustomState("IsFrontFaced", AnimationHelper.IsFrontFaced(direction));
        }

        public void Consume(AnimationSpeedChangedEventArgs eventArgs)
        {
            UpdateMirrorAnimationSpeed();
        }

        private void UnitOnSpeedChange(object sender, System.EventArgs e)
        {
            UpdateMirrorAnimationSpeed();
        }

        protected void UpdateMirrorAnimationSpeed()
        {
            // Nothing changes while animation mode is on. Example: Speed 3, BasicSpeed 2 and
            // AnimationSpeed 1.5 give 3 / 2 * 1.5 = 2.25. A non-moving unit, or one with
            // BasicSpeed 0, uses AnimationSpeed alone, which also avoids dividing by zero.
            if (_animationMode)
            {
                return;
            }

            float speed;
            switch (_entity)
            {
                case IMovingEntity movingEntity when movingEntity.BasicSpeed > 0:
                    speed = movingEntity.Speed / movingEntity.BasicSpeed * MainController.Instance.AnimationSpeed;
                    break;
                default:
                    speed = MainController.Instance.AnimationSpeed;
                    break;
            }

            UpdateAnimationSpeed(speed);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            if (_entity is IMovingEntity movingEntity)
            {
                movingEntity.OnSpeedChanged -= UnitOnSpeedChange;
            }

            UiMessenger.Instance?.AnimationSpeedChangedEventHandler.Remove(this);
        }
    }
}
