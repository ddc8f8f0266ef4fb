/*
 * Maps a monster's default-warrior state and facing to idle, walk or support animation codes for
 * the base animator manager, starting on the front idle pose. It picks the death animation from
 * facing alone.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.DefaultWarriorBehaviour;
using SceneMain.Components.Interfaces;

namespace SceneMain.Components.Animations.Monster
{
    /// <summary>
    /// This class operates the animation for Monsters unit.
    /// </summary>
	public sealed class MonsterAnimatorManager : BaseAnimatorManager<Bravator.Core.Domain.Units.Monster.MonsterUnit>
	{
        public MonsterAnimatorManager(IUnit entity, Prefabs.Units.Unit2dPrefabs.BaseUnitPrefab2D entityPrefab, UnityEngine.SpriteRenderer spriteRenderer)
            : base(entity, spriteRenderer, entityPrefab, AnimationHelper.GetAnimationPreset(entity), (int)MonsterAnimationCode.IdleFront, false, true)
        {
        }

		protected override int GetDeathAnimationCode(Bravator.Core.GameData.Enums.DamageElementType element = Bravator.Core.GameData.Enums.DamageElementType.PhysicalDamage)
        {
            if (!IsFrontFaced)
            {
                return (int)MonsterAnimationCode.DeathBack;
            }

            return (int)MonsterAnimationCode.DeathFront;
        }

		protected override int GetAnimationForState(out bool isFrozen)
		{
			// The cast throws InvalidCastException for a state that uses another kind of state
			// code.
			return GetAnimationForState(((IState<DefaultWarriorStateCode>)Entity.CurrentState).Code, out isFrozen, IsFrontFaced);
		}
		
		private static int GetAnimationForState(DefaultWarriorStateCode stateCode, out bool isFrozen, bool isFrontFaced = true)
        {
			// Frozen shares the walk animation; this flag alone marks the unit as frozen.
			isFrozen = stateCode == DefaultWarriorStateCode.Frozen;

            switch (stateCode)
			{
				case DefaultWarriorStateCode.Idle:
				// Stationing shows the same idle pose as Idle.
				case DefaultWarriorStateCode.Stationing:
					return isFrontFaced ? (int)MonsterAnimationCode.IdleFront : (int)MonsterAnimationCode.IdleBack;
				// Moving and fighting states, plus Frozen, all use the walk animation for the
				// facing.
				case DefaultWarriorStateCode.Chasing:
				case DefaultWarriorStateCode.Fighting:
				case DefaultWarriorStateCode.Escaping:
				case DefaultWarriorStateCode.Frozen:
					return isFrontFaced ? (int)MonsterAnimationCode.WalkFront : (int)MonsterAnimationCode.WalkBack;
				case DefaultWarriorStateCode.Supporting:
					return isFrontFaced ? (int)MonsterAnimationCode.SupportFront : (int)MonsterAnimationCode.SupportBack;
				// States not listed throw NotSupportedException.
				default:
					throw new NotSupportedException($"{nameof(MonsterAnimatorManager)} - {nameof(GetAnimationForState)}: Unsupported state {stateCode}!");
			}
		}
	}
}
