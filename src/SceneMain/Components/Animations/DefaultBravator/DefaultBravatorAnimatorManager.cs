/*
 * Maps default bravator states to walk or fire-death animation codes by facing, starting on the
 * front walk animation. The death animation depends on the damage element as well as on facing.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.DefaultBravator;

namespace SceneMain.Components.Animations.DefaultBravator
{
	/// <summary>
	/// Operates the animation component related to Bravator unit in the Default warriors team.
	/// </summary>
	/// <typeparam name="TUnit">Can be any unit that implements the default Bravator behaviour</typeparam>
	public sealed class DefaultBravatorAnimatorManager<TUnit> : BaseAnimatorManager<TUnit> where TUnit : IBaseBravatorUnit
    {
        public DefaultBravatorAnimatorManager(IUnit entity, Prefabs.Units.Unit2dPrefabs.BaseUnitPrefab2D entityPrefab, UnityEngine.SpriteRenderer spriteRenderer)
            : base(entity, spriteRenderer, entityPrefab, AnimationHelper.GetAnimationPreset(entity), (int)DefaultBravatorUnitAnimationCode.WalkFront, false, true)
        {
        }

        protected override int GetDeathAnimationCode(Bravator.Core.GameData.Enums.DamageElementType element = Bravator.Core.GameData.Enums.DamageElementType.PhysicalDamage)
        {
            // Blank, water, acid and fire damage each have their own front and back death
            // animation. Any other element, including the default PhysicalDamage, falls back to
            // the plain death pair. For example, a back-facing unit killed by AcidDamage gets
            // AcidDeathBack.
            DefaultBravatorUnitAnimationCode animationCode = element switch
            {
                Bravator.Core.GameData.Enums.DamageElementType.BlankDamage =>
                    IsFrontFaced ? DefaultBravatorUnitAnimationCode.BlankDeathFront : DefaultBravatorUnitAnimationCode.BlankDeathBack,
                Bravator.Core.GameData.Enums.DamageElementType.WaterDamage =>
                    IsFrontFaced ? DefaultBravatorUnitAnimationCode.WaterDeathFront : DefaultBravatorUnitAnimationCode.WaterDeathBack,
                Bravator.Core.GameData.Enums.DamageElementType.AcidDamage =>
                    IsFrontFaced ? DefaultBravatorUnitAnimationCode.AcidDeathFront : DefaultBravatorUnitAnimationCode.AcidDeathBack,
                Bravator.Core.GameData.Enums.DamageElementType.FireDamage =>
                    IsFrontFaced ? DefaultBravatorUnitAnimationCode.FireDeathFront : DefaultBravatorUnitAnimationCode.FireDeathBack,
                _ => IsFrontFaced ? DefaultBravatorUnitAnimationCode.DeathFront : DefaultBravatorUnitAnimationCode.DeathBack
            };

            return (int) animationCode;
        }

        protected override int GetAnimationForState(out bool isFrozen)
        {
	        // The state code is read directly from the current state, without a cast.
	        return GetAnimationForState(Entity.CurrentState.Code, out isFrozen, IsFrontFaced);
        }
        
		private static int GetAnimationForState(DefaultBravatorUnitStateCode stateCode, out bool isFrozen,
	        bool isFrontFaced = true)
		{
			// Frozen reuses the walk animation; this flag marks the unit as frozen.
			isFrozen = stateCode == DefaultBravatorUnitStateCode.Frozen;

            switch (stateCode)
			{
				case DefaultBravatorUnitStateCode.Idle:
				case DefaultBravatorUnitStateCode.Following:
				case DefaultBravatorUnitStateCode.Escaping:
				case DefaultBravatorUnitStateCode.Fighting:
				case DefaultBravatorUnitStateCode.Frozen:
					return isFrontFaced ? (int)DefaultBravatorUnitAnimationCode.WalkFront : (int)DefaultBravatorUnitAnimationCode.WalkBack;
				// A self-ignited unit plays the fire death animation as its state animation, using
				// the same codes that GetDeathAnimationCode returns for FireDamage.
				case DefaultBravatorUnitStateCode.SelfIgnited:
					return isFrontFaced
						? (int) DefaultBravatorUnitAnimationCode.FireDeathFront
						: (int) DefaultBravatorUnitAnimationCode.FireDeathBack;
				// States not listed throw NotSupportedException.
				default:
					throw new NotSupportedException($"{nameof(DefaultBravatorAnimatorManager<TUnit>)} - {nameof(GetAnimationForState)}: Unsupported state {stateCode}!");
			}
		}
	}
}
