/*
 * Chooses sprite animation codes for a default warrior from its current behaviour state and its
 * facing. The base BaseAnimatorManager receives the unit's animation preset and IdleFront as the
 * starting code. This class supplies the death animation and a state-to-animation mapping in which
 * each state picks a Front or Back variant through IsFrontFaced. Idle, Stationing and Supporting
 * share the idle animation; Chasing, Escaping and Frozen share the walk animation; Fighting plays
 * the attack animation.
 */
using System;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.DefaultWarriorBehaviour;
using Bravator.Core.GameData.Enums;
using SceneMain.Components.Animations;
using SceneMain.Components.Animations.DefaultWarrior;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using UnityEngine;

namespace Assets.Scripts.SceneMain.Components.Animations.DefaultWarrior
{
    public class DefaultWarriorAnimationManager : BaseAnimatorManager<Warrior>
    {
        public DefaultWarriorAnimationManager(Warrior entity, SpriteRenderer spriteRenderer, BaseUnitPrefab2D entityPrefab)
            : base(entity, spriteRenderer, entityPrefab, AnimationHelper.GetAnimationPreset(entity),
                (int)DefaultWarriorAnimationCode.IdleFront, false, true)
        {
        }

        protected override int GetDeathAnimationCode(DamageElementType element = DamageElementType.Default)
        {
            // The damage element is ignored; death depends only on the facing.
            return IsFrontFaced ? (int)DefaultWarriorAnimationCode.DeathFront : (int)DefaultWarriorAnimationCode.DeathBack;
        }

        protected override int GetAnimationForState(out bool isFrozen)
        {
            // The cast requires the current state to implement IState<DefaultWarriorStateCode>;
            // any other state type throws InvalidCastException.
            var stateCode = ((IState<DefaultWarriorStateCode>)Entity.CurrentState).Code;
            // Frozen is reported through isFrozen while still mapping to the walk animation below.
            isFrozen = stateCode == DefaultWarriorStateCode.Frozen;

            switch (stateCode)
            {
                case DefaultWarriorStateCode.Idle:
                case DefaultWarriorStateCode.Stationing:
                case DefaultWarriorStateCode.Supporting:
                    return IsFrontFaced ? (int)DefaultWarriorAnimationCode.IdleFront : (int)DefaultWarriorAnimationCode.IdleBack;
                case DefaultWarriorStateCode.Chasing:
                case DefaultWarriorStateCode.Escaping:
                case DefaultWarriorStateCode.Frozen:
                    return IsFrontFaced ? (int)DefaultWarriorAnimationCode.WalkFront : (int)DefaultWarriorAnimationCode.WalkBack;
                case DefaultWarriorStateCode.Fighting:
                    return IsFrontFaced ? (int)DefaultWarriorAnimationCode.AttackFront : (int)DefaultWarriorAnimationCode.AttackBack;
                // A state without a case throws, so any new DefaultWarriorStateCode value needs a
                // mapping here before it can be shown.
                default:
                    throw new NotSupportedException($"{nameof(DefaultWarriorAnimationManager)} - {nameof(GetAnimationForState)}: Unsupported state {stateCode}!");
            }
        }
    }
}
