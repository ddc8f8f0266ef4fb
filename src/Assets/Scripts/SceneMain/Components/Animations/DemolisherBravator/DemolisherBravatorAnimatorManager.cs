/*
 * Maps a demolisher unit's current state and facing to an animation code for the base animator
 * manager, and picks its death animation from facing alone. It starts on the front run animation
 * and passes false and true for the base's frozen and dead-state flags.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.DemolisherBravatorBehaviour;
using SceneMain.Components.Animations.TrojanBravator;

namespace SceneMain.Components.Animations.DemolisherBravator
{
	/// <summary>
    /// Operates the animation component related to Demolisher unit.
    /// </summary>
	public sealed class DemolisherBravatorAnimatorManager : BaseAnimatorManager<Bravator.Core.Domain.Units.DemolisherBravatorBehaviour.DemolisherBravatorUnit>
    {
        public DemolisherBravatorAnimatorManager(IUnit entity, Prefabs.Units.Unit2dPrefabs.BaseUnitPrefab2D entityPrefab, UnityEngine.SpriteRenderer spriteRenderer)
            : base(entity, spriteRenderer, entityPrefab, AnimationHelper.GetAnimationPreset(entity), (int)DemolisherBravatorAnimationCode.RunFront, false, true)
        {
        }

        /// <summary>
        /// The damage element is ignored; only facing picks the front or back death.
        /// </summary>
        protected override int GetDeathAnimationCode(Bravator.Core.GameData.Enums.DamageElementType element = Bravator.Core.GameData.Enums.DamageElementType.PhysicalDamage)
        {
            if (!IsFrontFaced)
            {
                return (int)DemolisherBravatorAnimationCode.DeathBack;
            }

            return (int)DemolisherBravatorAnimationCode.DeathFront;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the current state uses another kind of state
        /// code.
        /// </summary>
        protected override int GetAnimationForState(out bool isFrozen)
        {
	        return GetAnimationForState(((IState<DemolisherBravatorUnitStateCode>)Entity.CurrentState).Code, out isFrozen, IsFrontFaced);
        }
		
        private static int GetAnimationForState(DemolisherBravatorUnitStateCode stateCode, out bool isFrozen,
	        bool isFrontFaced = true)
		{
			// Frozen keeps the run animation for its facing; only this flag marks the unit as
			// frozen.
			isFrozen = stateCode == DemolisherBravatorUnitStateCode.Frozen;

            switch(stateCode)
			{
				case DemolisherBravatorUnitStateCode.Idle:
				case DemolisherBravatorUnitStateCode.Following:
				case DemolisherBravatorUnitStateCode.Chasing:
				case DemolisherBravatorUnitStateCode.Escaping:
				case DemolisherBravatorUnitStateCode.Frozen:
					return isFrontFaced ? (int)DemolisherBravatorAnimationCode.RunFront : (int)DemolisherBravatorAnimationCode.RunBack;
				// Destroying has a single animation whatever the facing.
				case DemolisherBravatorUnitStateCode.Destroying:
					return (int)DemolisherBravatorAnimationCode.Destroy;
				// Any state code not listed throws NotSupportedException.
				default:
					throw new NotSupportedException($"{nameof(DemolisherBravatorAnimatorManager)} - {nameof(GetAnimationForState)}: Unsupported state {stateCode}!");
			}
		}
	}
}
