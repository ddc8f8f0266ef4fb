/*
 * Shows an intention icon above a boreal unit and switches it, sometimes after a delay. State
 * changes, and target changes while the unit is chasing, compute a pending intention. Each UI tick
 * either runs down a countdown scaled by game speed or, once the countdown is not positive,
 * promotes the pending intention to current and redraws. The countdown is armed only when the unit
 * leaves a fighting state for a hunting intention, so other changes show on the next tick.
 */
using Bravator.Core;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Units;
using Bravator.Core.GameData.Enums;
using SceneMain.Messengers;

namespace SceneMain.Components.Animations
{
    /// <summary>
    /// This class operates the sprites above the BorealUnit Fighter that shows the current unit target above its head
    /// </summary>
	public abstract class BaseBorealUnitIntentionAnimationManager : BaseEntity, IBorealUnitIntentionAnimationManager,
        IConsumer<UiTickEventArgs, UiEvent>
    {
        /// <summary>
        /// The delay is in game-scaled seconds. At DeltaTime 0.05 and GameSpeed 2, each tick
        /// removes 0.1, so the counter runs out after about five ticks. The swap happens on the
        /// tick after that, because a tick that decrements never swaps.
        /// </summary>
        private const float ShowIntentionDelaySeconds = 0.5f;

        private readonly Assets.Scripts.Utils.Animator.SimpleSpriteAnimatorComponent _simpleSpriteAnimatorComponent;
        private readonly IBorealUnit _borealUnit;

        private Enums.BorealIntention _currentIntentionSpritesType;
        private float _secondsTillIntentionSpritesUpdate;
        /// <summary>
        /// Pending intention. It stays Undefined, its default, until a state or target change, and
        /// while it is Undefined Consume returns early.
        /// </summary>
        private Enums.BorealIntention _nextSpritesIntentionType;

        protected BaseBorealUnitIntentionAnimationManager(IBorealUnit borealUnit,
            Assets.Scripts.Utils.Animator.SimpleSpriteAnimatorComponent simpleSpriteAnimatorComponent, Enums.BorealIntention intentionSpritesType)
        {
            _simpleSpriteAnimatorComponent = simpleSpriteAnimatorComponent;
            _borealUnit = borealUnit;
            _currentIntentionSpritesType = intentionSpritesType;

            // The starting intention is shown at once, without delay.
            UpdateView();

            _borealUnit.OnStateChanged += OnStateChanged;

            UiMessenger.Instance.Register<UiTickEventArgs>(UiEvent.UiTick, this);
        }

        protected abstract Enums.BorealIntention GetBorealUnitIntentionType(IState state);
        protected abstract bool IsFightingState(IState state);
        protected abstract bool IsChasingTargetState(IState state);

		public void Consume(UiTickEventArgs e)
		{
			if (_nextSpritesIntentionType == Enums.BorealIntention.Undefined)
			{
                return;
            }

            if (_secondsTillIntentionSpritesUpdate > 0)
            {
                _secondsTillIntentionSpritesUpdate -= e.DeltaTime * e.GameSpeed;
            }
            else
            {
                if (_currentIntentionSpritesType != _nextSpritesIntentionType)
                {
                    _currentIntentionSpritesType = _nextSpritesIntentionType;
                    UpdateView();
                }
            }
        }

        /// <summary>
        /// Null targets and non-chasing states are ignored. The timer is not reset here, so the new
        /// icon appears on the next tick that finds the counter run out.
        /// </summary>
        public void OnTargetChanged()
        {
            if (_borealUnit.Target == null)
            {
                return;
            }

            if (IsChasingTargetState(_borealUnit.CurrentState))
            {
                _nextSpritesIntentionType = GetIntentionBasedOnTarget(_borealUnit.Target, _borealUnit.TargetType);
            }
        }

        /// <summary>
        /// Wonder targets give a treasure or relic intention and throw for any other wonder type.
        /// Boreal units give Supporting, attack units are classified by their tags, and any other
        /// target type gives NonDisplayable, which hides the icon. The casts assume the target
        /// implements the interface that matches targetType.
        /// </summary>
        protected static Enums.BorealIntention GetIntentionBasedOnTarget(ITarget target, TargetType targetType)
        {
            if (targetType == TargetType.Wonder)
            {
                return ((ICollectableWonderTarget) target).WonderType switch
                {
                    WonderType.Treasure => Enums.BorealIntention.FindingTreasure,
                    WonderType.Relic => Enums.BorealIntention.FindingRelic,
                    _ => throw new System.ArgumentOutOfRangeException()
                };
            }

            if (targetType == TargetType.BorealUnit)
            {
                return Enums.BorealIntention.Supporting;
            }

            if (targetType == TargetType.AttackUnit)
            {
                return GetIntentionBasedOnTargetTags(((IAttackTarget) target).Tags);
            }

            return Enums.BorealIntention.NonDisplayable;
        }

        private static Enums.BorealIntention GetIntentionBasedOnTargetTags(string[] targetTags)
        {
            // Monster tags are checked first, so a target tagged with both Monster and Bravator
            // counts as HuntingMonsters.
            if (targetTags.ContainsElement("Monster") ||
                targetTags.ContainsElement("MonstersLair"))
            {
                return Enums.BorealIntention.HuntingMonsters;
            }

            if (targetTags.ContainsElement("Bravator"))
            {
                return Enums.BorealIntention.HuntingBravator;
            }

            return Enums.BorealIntention.NonDisplayable;
        }

        private void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            _nextSpritesIntentionType = GetBorealUnitIntentionType(e.State);

            // Only a change from fighting to hunting waits for the delay. For example, a unit that
            // finishes a fight and turns to hunt monsters keeps its old icon for half a second.
            if (IsHuntingIntention(_nextSpritesIntentionType) && IsFightingState(e.OldState))
            {
                ResetTimer();
            }
        }

        private void UpdateView()
        {
            // Undefined and NonDisplayable deactivate the animator; any other intention loads its
            // sprites from the cache.
            if (_currentIntentionSpritesType != Enums.BorealIntention.Undefined &&
                _currentIntentionSpritesType != Enums.BorealIntention.NonDisplayable)
            {
                var intentionSprites = MainController.Instance.UiSpriteCache.GetSpritesForBorealIntention(_currentIntentionSpritesType);
                _simpleSpriteAnimatorComponent.Init(intentionSprites, false);
            }
            else
            {
                _simpleSpriteAnimatorComponent.Deactivate();
            }
        }

        private void ResetTimer()
        {
            _secondsTillIntentionSpritesUpdate = ShowIntentionDelaySeconds;
        }

        private static bool IsHuntingIntention(Enums.BorealIntention nextSpritesIntentionType)
        {
            return nextSpritesIntentionType == Enums.BorealIntention.HuntingMonsters ||
                   nextSpritesIntentionType == Enums.BorealIntention.HuntingBravator;
        }

        protected override void Disposed()
        {
            base.Disposed();

            _borealUnit.OnStateChanged -= OnStateChanged;
            
            if(UiMessenger.Instance != null)
            {
                UiMessenger.Instance.Remove(UiEvent.UiTick, this);
            }
        }
    }
}
