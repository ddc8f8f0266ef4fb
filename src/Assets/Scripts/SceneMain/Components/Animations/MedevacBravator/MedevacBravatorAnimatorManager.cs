/*
 * Maps a medevac unit's current state and facing to a fly or heal animation code for the base
 * animator manager. It picks the death animation from facing alone and ignores the damage element.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.MedevacBravatorBehaviour;
using SceneMain.Components.Animations.TrojanBravator;

namespace SceneMain.Components.Animations.MedevacBravator
{
    /// <summary>
    /// Operates the animation component related to MedevacBravator unit (healing unit). 
    /// </summary>
	public class MedevacBravatorAnimatorManager : BaseAnimatorManager<Bravator.Core.Domain.Units.MedevacBravatorBehaviour.MedevacBravatorUnit>
    {
        public MedevacBravatorAnimatorManager(IUnit entity, Prefabs.Units.Unit2dPrefabs.BaseUnitPrefab2D entityPrefab, UnityEngine.SpriteRenderer spriteRenderer)
            : base(entity, spriteRenderer, entityPrefab, AnimationHelper.GetAnimationPreset(entity), (int)MedevacBravatorAnimationCode.FlyFront, false, true)
        {
        }

		protected override int GetDeathAnimationCode(Bravator.Core.GameData.Enums.DamageElementType element = Bravator.Core.GameData.Enums.DamageElementType.PhysicalDamage)
		{
			if (!IsFrontFaced)
			{
				return (int)MedevacBravatorAnimationCode.DeathBack;
			}

			return (int)MedevacBravatorAnimationCode.DeathFront;
		}

        protected override int GetAnimationForState(out bool isFrozen)
        {
	        // The cast throws InvalidCastException if the current state uses another kind of state
	        // code.
	        return GetAnimationForState(((IState<MedevacBravatorUnitStateCode>)Entity.CurrentState).Code, out isFrozen, IsFrontFaced);
        }

        private static int GetAnimationForState(MedevacBravatorUnitStateCode stateCode, out bool isFrozen, bool isFrontFaced = true)
        {
	        // Frozen shares the flying animation; only this flag marks the unit as frozen.
	        isFrozen = stateCode == MedevacBravatorUnitStateCode.Frozen;

	        switch (stateCode)
	        {
		        case MedevacBravatorUnitStateCode.Idle:
		        case MedevacBravatorUnitStateCode.Fighting:
		        case MedevacBravatorUnitStateCode.Frozen:
			        return isFrontFaced ? (int) MedevacBravatorAnimationCode.FlyFront : (int) MedevacBravatorAnimationCode.FlyBack;
		        // Healing always plays the front heal animation, even when the unit faces back.
		        case MedevacBravatorUnitStateCode.AccumulatingHealAmount:
			        return (int) MedevacBravatorAnimationCode.HealFront;
		        // Following and escaping resolve to the same fly animation for the facing as the
		        // cases above.
		        case MedevacBravatorUnitStateCode.Following:
		        case MedevacBravatorUnitStateCode.Escaping:
			        return isFrontFaced ? (int) MedevacBravatorAnimationCode.FlyFront : (int) MedevacBravatorAnimationCode.FlyBack;
		        // State codes not listed throw NotSupportedException.
		        default:
			        throw new NotSupportedException($"{nameof(MedevacBravatorAnimatorManager)} - {nameof(GetAnimationForState)}: Unsupported state {stateCode}!");
	        }
        }
    }
}
