/*
 * Drives a unit's sprite animation from its state, facing, speed and death. The constructor builds
 * a SpriteAnimator, subscribes to the unit's speed-change event and registers with UiMessenger for
 * UI ticks and animation-speed messages; Disposed removes all three. Each UI tick advances the
 * animator while active. A state change asks the subclass, through GetAnimationForState, for an
 * animation code and a freeze flag. Destroyed either reports the end to the prefab at once or
 * plays a death animation chosen by damage element. When a death animation finishes, the prefab's
 * OnDeathAnimationEnds is called.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.Domain.Messengers;
using SceneMain.Messengers;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using UnityEngine;
using Utils.Animator;
using Utils.Animator.SpriteAnimator;

namespace SceneMain.Components.Animations
{
    /// <summary>
    /// The constructor casts its IUnit argument to TUnit, so an entity that does not meet all four
    /// constraints makes construction throw.
    /// </summary>
    public abstract class BaseAnimatorManager<TUnit> : BaseEntity, IAnimatorManager, IConsumer<UiTickEventArgs, UiEvent>, IConsumer<AnimationSpeedChangedEventArgs>
        where TUnit : IUnit, IEntityWithStates, IMovingEntity, IDisposableConsumer
    {
        /// <summary>
        /// When false, Destroyed skips any death animation and calls the prefab's death-end
        /// callback immediately.
        /// </summary>
        private readonly bool _haveDeadState;
        /// <summary>
        /// Not readonly because ChangePreset replaces it with a new SpriteAnimator built from
        /// another preset.
        /// </summary>
        private IAnimator _animator;
        private readonly BaseUnitPrefab2D _entityPrefab;
        private readonly SpriteRenderer _spriteRenderer;
        private TUnit _entity;
        /// <summary>
        /// Taken from the active preset; Destroyed uses it to choose between a death animation per
        /// damage element and the Default one.
        /// </summary>
        private bool _haveElementalDeaths;
        private readonly int _startAnimation;
        /// <summary>
        /// Starts false; Rotated compares new facing against it so the animator swaps only when the
        /// facing flips.
        /// </summary>
        protected bool IsFrontFaced;
        /// <summary>
        /// Gates animator updates on UI ticks; Activate and Deactivate keep it in step with the
        /// animator's own state.
        /// </summary>
        private bool _isActive;

        protected abstract int GetDeathAnimationCode(DamageElementType element = DamageElementType.Default);
        /// <summary>
        /// When isFrozen comes back true, UpdateAnimation freezes the animator and ignores the
        /// returned code.
        /// </summary>
        protected abstract int GetAnimationForState(out bool isFrozen);

        /// <summary>
        /// Reads whichever animator is current, so after ChangePreset it reflects the new preset.
        /// </summary>
        protected int CurrentAnimationCode => _animator.CurrentAnimationData.Code;
        protected TUnit Entity => _entity;

        protected BaseAnimatorManager(IUnit entity,
            SpriteRenderer spriteRenderer,
            BaseUnitPrefab2D entityPrefab,
            SpriteAnimationPreset animationPreset,
            int startAnimationCode,
            bool isFrozen,
            bool haveDeadState)
        {
            _entity = (TUnit) entity;
            _haveDeadState = haveDeadState;
            _spriteRenderer = spriteRenderer;
            // _entity must be assigned first because GetSpeedForAnimator reads it.
            // AnimationEndedEvent is passed as the end callback so finished death animations reach
            // the prefab.
            _animator = new SpriteAnimator(spriteRenderer, animationPreset, GetSpeedForAnimator(), startAnimationCode, isFrozen, AnimationEndedEvent);
            _haveElementalDeaths = animationPreset.HaveElementalDeaths;
            _entityPrefab = entityPrefab;
            _isActive = true;

            _entity.OnSpeedChanged += EntitySpeedChanged;

            UiMessenger.Instance.Register(UiEvent.UiTick, this);
            UiMessenger.Instance.AnimationSpeedChangedEventHandler.Register(this);
        }

        public void Consume(UiTickEventArgs eventArgs)
        {
            // While deactivated, frames stop advancing, but OnUiTick below still runs every tick.
            if(_isActive)
            {
                _animator.Update();
            }
            
            OnUiTick();
        }

        protected virtual void OnUiTick() { }

        protected void ChangePreset(string presetName, bool isFrozen)
        {
            var preset = MainController.Instance.SpriteAnimationPresetCache.GetAnimationData(presetName);

            // The new animator starts with a speed recomputed from the current unit and global
            // speeds.
            _animator = new SpriteAnimator(_spriteRenderer, preset, GetSpeedForAnimator(), _startAnimation, isFrozen, AnimationEndedEvent);
            _haveElementalDeaths = preset.HaveElementalDeaths;

            // Reapplies the state-driven animation right away so the new preset does not stay on
            // its start animation.
            UpdateAnimation();
        }

        protected void PlayAnimation(int code)
        {
            // Once a death animation is playing and the entity is in Death state, no other code
            // may replace it; the request is logged and dropped. Destroyed calls the animator
            // directly and so is not blocked by this check.
            if(_animator.CurrentAnimationData?.IsDeathAnimation == true && _entity.AliveState == AliveState.Death)
            {
                Debug.LogError($"BaseAnimatorManager - PlayAnimation: Attempt to interrupt Death animation! Entity={_entity.Data.Code}, AnimationCode={code}");
                return;
            }

            _animator.PlayAnimation(code);
        }

        protected void Activate()
        {
            _animator.Activate();
            _isActive = true;
        }

        protected void Deactivate()
        {
            _animator.Deactivate();
            _isActive = false;
        }

        public void Rotated(Direction direction)
        {
            var isFrontFacedNow = AnimationHelper.IsFrontFaced(direction);
            // Rotations that keep the same facing return early and leave the current animation
            // untouched.
            if (isFrontFacedNow == IsFrontFaced)
            {
                return;
            }
            
            IsFrontFaced = isFrontFacedNow;
            _animator.SwapAnimation();
        }

        public void Destroyed()
        {
            if (!_haveDeadState)
            {
                _entityPrefab.OnDeathAnimationEnds();
                return;
            }

            // The element comes from the last damage sender only when the preset has elemental
            // deaths. If the entity is not a BaseUnit, the as-cast yields null and that null is
            // passed on.
            var element = _haveElementalDeaths ? Bravator.Core.Domain.Helpers.DamageHelper.GetDamageElementType((_entity as BaseUnit)?.LastDamageSender) : DamageElementType.Default;
            // Activates and unfreezes first so a deactivated or frozen unit still plays its death
            // animation through to the end callback.
            Activate();
            _animator.UnFreeze();
            _animator.PlayAnimation(GetDeathAnimationCode(element));
        }

        public void Consume(AnimationSpeedChangedEventArgs eventArgs)
        {
            // Both the global animation-speed message and the unit's own speed event end in the
            // same recomputation.
            UpdateAnimatorSpeed();
        }

        private void EntitySpeedChanged(object sender, System.EventArgs e)
        {
            UpdateAnimatorSpeed();
        }

        private void UpdateAnimatorSpeed()
        {
            _animator.SetSpeed(GetSpeedForAnimator());
        }

        public virtual void StateChanged(IState newState)
        {
            UpdateAnimation();
        }

        private void UpdateAnimation()
        {
            var animationCode = GetAnimationForState(out var isFrozen);
            if (isFrozen)
            {
                _animator.Freeze();
            }
            else
            {
                _animator.UnFreeze();
                PlayAnimation(animationCode);
            }
        }

        private float GetSpeedForAnimator()
        {
            // A null entity or a BasicSpeed of zero or less falls back to the global speed and
            // avoids division by zero. Example: Speed 4, BasicSpeed 2 and AnimationSpeed 1.5 give
            // 4 / 2 * 1.5 = 3.
            if (_entity is {BasicSpeed: > 0})
            {
                return _entity.Speed / _entity.BasicSpeed * MainController.Instance.AnimationSpeed;
            }
            
            return MainController.Instance.AnimationSpeed;
        }

        protected virtual void AnimationEndedEvent(IAnimationData endedAnimationData)
        {
            // Only death animations notify the prefab; other endings are left to overrides.
            if (endedAnimationData.IsDeathAnimation)
            {
                _entityPrefab.OnDeathAnimationEnds();
            }
        }

        protected override void Disposed()
        {
            base.Disposed();

            _entity.OnSpeedChanged -= EntitySpeedChanged;

            // UiMessenger may already be gone during scene teardown; unregistering is skipped
            // then.
            if (UiMessenger.Instance != null)
            {
                UiMessenger.Instance.Remove(UiEvent.UiTick, this);
                UiMessenger.Instance.AnimationSpeedChangedEventHandler.Remove(this);
            }
        }
    }
}
