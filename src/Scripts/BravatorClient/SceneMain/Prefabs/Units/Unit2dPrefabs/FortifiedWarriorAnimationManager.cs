/*
 * Chooses sprite animation codes for a fortified warrior from its current behaviour state and its
 * facing, using the same state codes as the default warrior. The base BaseAnimatorManager receives
 * the unit's animation preset and IdleFront as the starting code. This class supplies the death
 * animation and the state mapping, with each state picking a Front or Back variant through
 * IsFrontFaced. Unlike the default warrior, Stationing plays a sit-down animation instead of idle.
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
    public class FortifiedWarriorAnimationManager : BaseAnimatorManager<Warrior>
    {
        public FortifiedWarriorAnimationManager(Warrior entity, SpriteRenderer spriteRenderer, BaseUnitPrefab2D entityPrefab)
            : base(entity, spriteRenderer, entityPrefab, AnimationHelper.GetAnimationPreset(entity),
                (int)FortifiedWarriorAnimationCode.IdleFront, false, true)
        {
        }

        protected override int GetDeathAnimationCode(DamageElementType element = DamageElementType.Default)
        {
            // The damage element is ignored; death depends only on the facing.
            return IsFrontFaced ? (int)FortifiedWarriorAnimationCode.DeathFront : (int)FortifiedWarriorAnimationCode.DeathBack;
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
                case DefaultWarriorStateCode.Supporting:
                    return IsFrontFaced ? (int)FortifiedWarriorAnimationCode.IdleFront : (int)FortifiedWarriorAnimationCode.IdleBack;
                case DefaultWarriorStateCode.Stationing:
                    // Stationing is the one state this class maps differently from the default
                    // warrior: it plays the sit-down animation.
                    return IsFrontFaced ? (int)FortifiedWarriorAnimationCode.SitDownFront : (int)FortifiedWarriorAnimationCode.SitDownBack;
                case DefaultWarriorStateCode.Chasing:
                case DefaultWarriorStateCode.Escaping:
                case DefaultWarriorStateCode.Frozen:
                    return IsFrontFaced ? (int)FortifiedWarriorAnimationCode.WalkFront : (int)FortifiedWarriorAnimationCode.WalkBack;
                case DefaultWarriorStateCode.Fighting:
                    return IsFrontFaced ? (int)FortifiedWarriorAnimationCode.AttackFront : (int)FortifiedWarriorAnimationCode.AttackBack;
                default:
                    // A state without a case throws, so any new DefaultWarriorStateCode value
                    // needs a mapping here as well.
                    throw new NotSupportedException($"{nameof(FortifiedWarriorAnimationManager)} - {nameof(GetAnimationForState)}: Unsupported state {stateCode}!");
            }
        }
    }
}
