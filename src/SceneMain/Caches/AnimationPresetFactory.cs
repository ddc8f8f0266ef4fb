/*
 * Builds a SpriteAnimationPreset from an animation preset model. The public entry loads every
 * sprite atlas the named preset uses. It then picks, for the model's AnimationSet, the
 * animation-code enum and the sets of random-start and death codes, and hands them to the generic
 * builder. That builder makes one SpriteAnimationData per enum member the model defines, keyed by
 * the member's int value. Only after all of them exist does it link swap-direction partners,
 * transition animations and previous-animation codes, because those links look up other entries by
 * code. Frame numbers in the model are positions in the sprite arrays that LoadSpritesForUnit
 * loads.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Components.Animations.BorealDruidUnit;
using SceneMain.Components.Animations.DefaultBorealUnit;
using SceneMain.Components.Animations.DefaultBravator;
using SceneMain.Components.Animations.DefaultWarrior;
using SceneMain.Components.Animations.Monster;
using SceneMain.Components.Animations.BravatorGiga;
using SceneMain.Components.Animations.TrojanBravator;
using Utils.Animator.SpriteAnimator;
using UnityEngine;

namespace SceneMain.Caches
{
    public static class AnimationPresetFactory
    {
        /// <summary>
        /// Atlases are loaded from the preset fetched from game data by presetName, while frames
        /// and settings come from animationPresetModel. Both must therefore describe the same
        /// preset, or the builder's atlas lookups can fail. An AnimationSet with no case below
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static SpriteAnimationPreset CreateAnimationPreset(string presetName, AnimationPresetModel animationPresetModel)
        {
            var allSprites = LoadSpritesForUnit(presetName);
            // Each case fixes the enum type T, so the model's animation names must match member
            // names of that enum, and animations named otherwise are ignored. Refugee2 passes null
            // death codes, so none of its animations is flagged as a death animation.
            return animationPresetModel.AnimationSet switch
            {
                AnimationSet.DefaultBravator => CreateAnimationPreset(animationPresetModel, allSprites,
                    randomStartAnimationCodes: new HashSet<DefaultBravatorUnitAnimationCode>
                        { DefaultBravatorUnitAnimationCode.WalkFront, DefaultBravatorUnitAnimationCode.WalkBack },
                    deathAnimationCodes: new HashSet<DefaultBravatorUnitAnimationCode>
                    {
                        DefaultBravatorUnitAnimationCode.DeathFront, DefaultBravatorUnitAnimationCode.DeathBack,
                        DefaultBravatorUnitAnimationCode.AcidDeathBack, DefaultBravatorUnitAnimationCode.AcidDeathFront,
                        DefaultBravatorUnitAnimationCode.AoeDeathBack, DefaultBravatorUnitAnimationCode.AoeDeathFront,
                        DefaultBravatorUnitAnimationCode.FireDeathBack, DefaultBravatorUnitAnimationCode.FireDeathFront,
                        DefaultBravatorUnitAnimationCode.LightDeathBack, DefaultBravatorUnitAnimationCode.LightDeathFront,
                    }),
                AnimationSet.Monster1 => CreateAnimationPreset(animationPresetModel, allSprites,
                    randomStartAnimationCodes: new HashSet<MonsterAnimationCode>
                    {
                        MonsterAnimationCode.WalkFront, MonsterAnimationCode.WalkBack,
                        MonsterAnimationCode.IdleFront, MonsterAnimationCode.IdleBack
                    }
                    , deathAnimationCodes: new HashSet<MonsterAnimationCode>
                        { MonsterAnimationCode.DeathFront, MonsterAnimationCode.DeathBack }),
                AnimationSet.DefaultWarrior => CreateAnimationPreset(animationPresetModel, allSprites,
                    randomStartAnimationCodes: new HashSet<DefaultWarriorAnimationCode>
                        { DefaultWarriorAnimationCode.IdleFront, DefaultWarriorAnimationCode.IdleBack }
                    , deathAnimationCodes: new HashSet<DefaultWarriorAnimationCode>
                        { DefaultWarriorAnimationCode.DeathFront, DefaultWarriorAnimationCode.DeathBack }),
                AnimationSet.TrojanBravator => CreateAnimationPreset(animationPresetModel, allSprites,
                    randomStartAnimationCodes: new HashSet<TrojanBravatorAnimationCode>
                        { TrojanBravatorAnimationCode.WalkBack, TrojanBravatorAnimationCode.WalkFront }
                    , deathAnimationCodes: new HashSet<TrojanBravatorAnimationCode>
                        { TrojanBravatorAnimationCode.Explosion }),
                AnimationSet.Demolisher => CreateAnimationPreset(animationPresetModel, allSprites,
                    randomStartAnimationCodes: new HashSet<DemolisherBravatorAnimationCode>
                        { DemolisherBravatorAnimationCode.RunBack, DemolisherBravatorAnimationCode.RunFront }
                    , deathAnimationCodes: new HashSet<DemolisherBravatorAnimationCode>
                        { DemolisherBravatorAnimationCode.DeathFront, DemolisherBravatorAnimationCode.DeathBack }),
                AnimationSet.Medevac => CreateAnimationPreset(animationPresetModel, allSprites,
                    randomStartAnimationCodes: new HashSet<MedevacBravatorAnimationCode>
                        { MedevacBravatorAnimationCode.FlyBack, MedevacBravatorAnimationCode.FlyFront }
                    , deathAnimationCodes: new HashSet<MedevacBravatorAnimationCode>
                        { MedevacBravatorAnimationCode.DeathFront, MedevacBravatorAnimationCode.DeathBack }),
                AnimationSet.Refugee => CreateAnimationPreset(animationPresetModel, allSprites,
                    randomStartAnimationCodes: new HashSet<FortifiedWarriorAnimationCode>
                        { FortifiedWarriorAnimationCode.IdleFront, FortifiedWarriorAnimationCode.IdleBack }
                    , deathAnimationCodes: new HashSet<FortifiedWarriorAnimationCode>
                        { FortifiedWarriorAnimationCode.DeathFront, FortifiedWarriorAnimationCode.DeathBack }),
                AnimationSet.Refugee2 => CreateAnimationPreset(animationPresetModel, allSprites,
                    randomStartAnimationCodes: new HashSet<FortifiedWarriorAnimationCode>
                        { FortifiedWarriorAnimationCode.IdleFront, FortifiedWarriorAnimationCode.IdleBack }
                    , deathAnimationCodes: null),
                AnimationSet.BravatorGiga => CreateAnimationPreset(animationPresetModel, allSprites,
                    randomStartAnimationCodes: new HashSet<GigaBravatorAnimationCode>
                        { GigaBravatorAnimationCode.WalkFront, GigaBravatorAnimationCode.WalkBack }
                    , deathAnimationCodes: new HashSet<GigaBravatorAnimationCode>
                    {
                        GigaBravatorAnimationCode.BerserkDeathBack, GigaBravatorAnimationCode.BerserkDeathFront,
                        GigaBravatorAnimationCode.DeathBack, GigaBravatorAnimationCode.DeathFront
                    }),
                AnimationSet.BorealRmUnit => CreateAnimationPreset(animationPresetModel, allSprites,
                    randomStartAnimationCodes: new HashSet<DefaultBorealUnitAnimationCode>
                    {
                        DefaultBorealUnitAnimationCode.WalkFront, DefaultBorealUnitAnimationCode.WalkBack,
                        DefaultBorealUnitAnimationCode.IdleFront, DefaultBorealUnitAnimationCode.IdleBack
                    }
                    , deathAnimationCodes: new HashSet<DefaultBorealUnitAnimationCode>
                        { DefaultBorealUnitAnimationCode.DeathFront, DefaultBorealUnitAnimationCode.DeathBack }),
                AnimationSet.BorealRmUnitHealer => CreateAnimationPreset(animationPresetModel, allSprites,
                    randomStartAnimationCodes: new HashSet<BorealDruidUnitAnimationCode>
                    {
                        BorealDruidUnitAnimationCode.WalkFront, BorealDruidUnitAnimationCode.WalkBack,
                        BorealDruidUnitAnimationCode.IdleFront, BorealDruidUnitAnimationCode.IdleBack
                    }
                    , deathAnimationCodes: new HashSet<BorealDruidUnitAnimationCode>
                        { BorealDruidUnitAnimationCode.DeathFront, BorealDruidUnitAnimationCode.DeathBack }),
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        private static SpriteAnimationPreset CreateAnimationPreset<T>(AnimationPresetModel animationPresetModel,
            Dictionary<string, Sprite[]> allSprites, HashSet<T> randomStartAnimationCodes,
            HashSet<T> deathAnimationCodes)
            where T : struct, Enum
        {
            // Walks the enum rather than the model, so an animation is built only if T declares it
            // and the model defines it under the same name.
            var enumValues = Enum.GetValues(typeof(T));
            var animationData = new Dictionary<int, SpriteAnimationData>();

            foreach (T animationCode in enumValues)
            {
                var animationName = animationCode.ToString();
                // Enum members with no entry in the model are skipped, so the preset may hold
                // fewer animations than the enum has members.
                if (!animationPresetModel.Animations.TryGetValue(animationName,
                        out AnimationDataModel animationDataModel))
                    continue;

                var sprites = new Sprite[animationDataModel.Frames.Length];
                // A null or empty CustomAtlas means the frames index into the preset's main
                // Texture.
                var customAtlas = string.IsNullOrEmpty(animationDataModel.CustomAtlas)
                    ? animationPresetModel.Texture
                    : animationDataModel.CustomAtlas;
                
                // Frames holds sprite indices into the chosen atlas, in play order. For example,
                // Frames [3, 4, 5] yields atlas[3], atlas[4], atlas[5], and an index past the
                // atlas length throws.
                for (var i = 0; i < animationDataModel.Frames.Length; i++)
                {
                    var spriteIndex = animationDataModel.Frames[i];
                    sprites[i] = allSprites[customAtlas][spriteIndex];
                }

                // A null set counts as empty, so no animation gets that flag.
                var randomStartIndex = randomStartAnimationCodes != null && randomStartAnimationCodes.Contains(animationCode);
                var deathAnimation = deathAnimationCodes != null && deathAnimationCodes.Contains(animationCode);
                
                // Only the animation named WaitingToResurrect is drawn on the Road sorting layer;
                // every other one goes on Units.
                var layerID = animationName == "WaitingToResurrect" ? SortingLayer.NameToID("Road") : SortingLayer.NameToID("Units");
                
                // Casting through object unboxes the enum value, which works only when T's
                // underlying type is int. This int is the key that the later passes and the swap
                // lookup use.
                var enumAsInt = (int)(object)animationCode;
                var unitAnimation = new SpriteAnimationData(enumAsInt, sprites, animationDataModel.Fps, 
                    randomStartIndex, deathAnimation, animationName, layerID);

                animationData.Add(enumAsInt, unitAnimation);
            }

            // This second pass must follow the first, because a swap partner is fetched from
            // animationData by code. The partner must also be defined in the model, or the indexer
            // throws.
            foreach (var (animationCode, unitAnimation) in animationData)
            {
                if (AnimationHelper.GetAnimationForSwapDirection(animationPresetModel.AnimationSet, animationCode,
                        out int? animationForSwapCode))
                {
                    unitAnimation.AnimationForSwap = animationData[animationForSwapCode.Value];

                    // A frame-count mismatch is only logged; the swap link is still kept.
                    if (unitAnimation.Sprites.Length != unitAnimation.AnimationForSwap.Sprites.Length)
                    {
                        Debug.LogError($"Animation {animationData[animationCode].Name} contains animation for swap with a different number of frames");
                    }
                }
            }

            // This third pass goes over the model's own names. Any animation with transitions or
            // previous animations, and every name it lists, must parse to a member of T and must
            // have been built, or Enum.Parse or the dictionary lookup throws.
            foreach (var (animationName, animationDataModel) in animationPresetModel.Animations)
            {
                if (animationDataModel.TransitionAnimations != null)
                {
                    var unitAnimation = animationData[(int)(object)Enum.Parse<T>(animationName)];
                    // Transitions hold the same SpriteAnimationData instances stored in this
                    // preset, not copies.
                    unitAnimation.TransitionAnimations = new List<SpriteAnimationData>();

                    foreach (var transitionAnimationName in animationDataModel.TransitionAnimations)
                    {
                        var animationCode = (int)Enum.Parse(typeof(T), transitionAnimationName);
                        unitAnimation.TransitionAnimations.Add(animationData[animationCode]);
                    }
                }

                if (animationDataModel.PrevAnimations != null)
                {
                    var unitAnimation = animationData[(int)(object)Enum.Parse<T>(animationName)];
                    // Previous animations are kept only as int codes, not as object references.
                    unitAnimation.PrevAnimationCodes = new HashSet<int>();

                    foreach (var prevAnimationName in animationDataModel.PrevAnimations)
                    {
                        var animationCode = (int)Enum.Parse(typeof(T), prevAnimationName);
                        unitAnimation.PrevAnimationCodes.Add(animationCode);
                    }
                }
            }

            // HaveElementalDeaths, Code and AnimationSet are copied from the model alongside the
            // code-keyed animations.
            return new SpriteAnimationPreset(animationData, animationPresetModel.HaveElementalDeaths, animationPresetModel.Code, animationPresetModel.AnimationSet);
        }

        /// <summary>
        /// Builds the map from atlas name to sprite array that the builder indexes into. The
        /// preset's main Texture goes in first, then each distinct CustomAtlas named by its
        /// animations, each loaded with Resources.LoadAll.
        /// </summary>
        private static Dictionary<string, Sprite[]> LoadSpritesForUnit(string presetName)
        {
            var allSprites = new Dictionary<string, Sprite[]>();
            var animationPresetModel = GameDataManager.Instance.AnimationPresets.GetItem(presetName);

            // The main texture is loaded even when every animation uses a custom atlas.
            allSprites.Add(animationPresetModel.Texture, Resources.LoadAll<Sprite>(animationPresetModel.Texture));

            var loadedAtlases = new HashSet<string>();
            foreach (var (_, animationData) in animationPresetModel.Animations)
            {
                // The set skips custom atlases named more than once. A custom atlas must not share
                // the main Texture's name, since that key is already in allSprites and Add would
                // throw.
                if (!string.IsNullOrEmpty(animationData.CustomAtlas) && !loadedAtlases.Contains(animationData.CustomAtlas))
                {
                    allSprites.Add(animationData.CustomAtlas, Resources.LoadAll<Sprite>(animationData.CustomAtlas));
                    loadedAtlases.Add(animationData.CustomAtlas);
                }
            }

            return allSprites;
        }
    }
}
