/*
 * Animates an illusionary warrior with a single idle pose per facing for every default-warrior
 * state, plus a death animation chosen by facing. Any other state set is rejected.
 */
using System;
using Bravator.Core.GameData.Enums;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.DefaultWarriorBehaviour;

namespace SceneMain.Components.Animations.DefaultWarrior
{
	/// <summary>
	/// Operates the animation component that is related to IllusionaryWarrior unit.
	/// </summary>
    public class IllusionaryWarriorAnimationManager : BaseAnimatorManager<IllusionaryWarrior>
    {
        public IllusionaryWarriorAnimationManager(IllusionaryWarrior entity, UnityEngine.SpriteRenderer spriteRenderer, Prefabs.Units.Unit2dPrefabs.BaseUnitPrefab2D entityPrefab)
            : base(entity, spriteRenderer, entityPrefab, AnimationHelper.GetAnimationPreset(entity), (int)DefaultWarriorAnimationCode.IdleFront, false, true)
        {
        }

        protected override int GetDeathAnimationCode(Bravator.Core.GameData.Enums.DamageElementType element = Bravator.Core.GameData.Enums.DamageElementType.PhysicalDamage)
        {
            if (!IsFrontFaced)
            {
                return (int)DefaultWarriorAnimationCode.DeathBack;
            }

            return (int)DefaultWarriorAnimationCode.DeathFront;
        }
		
		protected override int GetAnimationForState(out bool isFrozen)
		{
			return GetAnimationForState(Entity, out isFrozen, IsFrontFaced);
		}
		
		private static int GetAnimationForState(IllusionaryWarrior entity, out bool isFrozen, bool isFrontFaced = true)
		{
            int animationCode;
            // Only the default-warrior state set is handled; any other StateSet throws
            // ArgumentOutOfRangeException before a state code is read.
            if(entity.StateSet == StateSet.DefaultWarriorUnit)
            {
                // The entity is cast to BaseWarrior, and its current state to a default-warrior
                // state, to read the code.
                animationCode = GetAnimationForDefaultWarriorState(((IState<DefaultWarriorStateCode>)((BaseWarrior) entity).CurrentState).Code,
                    out isFrozen, isFrontFaced);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
            
            return animationCode;
        }

        private static int GetAnimationForDefaultWarriorState(DefaultWarriorStateCode stateCode, out bool isFrozen,
            bool isFrontFaced = true)
        {
            // Frozen only sets this flag; the pose stays the idle one.
            isFrozen = stateCode == DefaultWarriorStateCode.Frozen;

            // The state code does not affect the pose: every state, including Fighting or Chasing,
            // gets the idle pose for its facing.
            if (!isFrontFaced)
            {
                return (int) DefaultWarriorAnimationCode.IdleBack;
            }

            return (int) DefaultWarriorAnimationCode.IdleFront;
        }
	}
}
