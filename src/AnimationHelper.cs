/*
 * Maps a unit's facing direction to sprite choices and finds mirrored animation codes.
 * IsFrontFaced and IsFlip sort a Direction into yes or no. GetAnimationPreset finds a unit's
 * preset in the shared MainController cache. GetAnimationForSwapDirection looks up, for each
 * AnimationSet, the paired code for the opposite side, and GetBorealIdleAnimationCode gives a
 * fixed idle code for two sets. Every member is static and keeps no state; each answers from a
 * switch table.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using SceneMain;
using SceneMain.Prefabs.Interfaces;
using Utils.Animator;

public static class AnimationHelper
{
    /// <summary>
    /// Only Bottom and Top return false. LeftBottom, RightBottom and every other value, including
    /// ones not listed here, count as front-faced.
    /// </summary>
    public static bool IsFrontFaced(this Direction direction)
    {
        switch (direction)
        {
            case Direction.Bottom:
                return false;

            case Direction.LeftBottom:
                return true;
            case Direction.RightBottom:
                return true;

            case Direction.Top:
                return false;

            default:
                return true;
        }
    }

    /// <summary>
    /// Bottom and RightBottom return false, while LeftBottom, Top and any other value return true.
    /// Flipping is therefore separate from facing: Top is mirrored but is not front-faced.
    /// </summary>
    public static bool IsFlip(this Direction direction)
    {
        switch (direction)
        {
            case Direction.Bottom:
                return false;

            case Direction.LeftBottom:
                return true;
            case Direction.RightBottom:
                return false;

            case Direction.Top:
                return true;

            default:
                return true;
        }
    }

    /// <summary>
    /// A unit that implements IUnitWithSkin is looked up by its current skin name, and any other
    /// unit by the preset code in its data. Both go to the same cache, so a skin name must work as
    /// a cache key just as a preset code does.
    /// </summary>
    public static Utils.Animator.SpriteAnimator.SpriteAnimationPreset GetAnimationPreset(IUnit unit)
    {
        string currentSkinAnimationStateCode;

        if (unit is IUnitWithSkin withEquipment)
        {
            currentSkinAnimationStateCode = withEquipment.CurrentSkinName;
        }
        else
        {
            currentSkinAnimationStateCode = unit.Data.AnimationPresetCode;
        }

        return MainController.Instance.SpriteAnimationPresetCache.GetAnimationData(currentSkinAnimationStateCode);
    }

    /// <summary>
    /// Each table pairs codes both ways, so applying it twice gives back the starting code: in
    /// _5Direction, 4 gives 5 and 5 gives 4. A code with no partner, or a set with no table, yields
    /// null and a false return.
    /// </summary>
    public static bool GetAnimationForSwapDirection(AnimationSet animationSet, int animationCode, out int? swapAnimationCode)
    {
        // Некоторые анимации состоят из 4 направлений. А некоторые из 6. В соответствии с этим - нужно перевернуть анимацию по оси
        switch (animationSet)
        {
            // Codes 0 through 5 all have a partner here; any other code gives null.
            case AnimationSet._5Direction:
                swapAnimationCode = animationCode switch
                {
                    5 => 4,
                    4 => 5,

                    1 => 0,
                    0 => 1,

                    3 => 2,
                    2 => 3,

                    _ => null
                };
                break;

            // All four codes 0 to 3 are paired, so every code in this set has a mirror.
            case AnimationSet._4Direction:
                swapAnimationCode = animationCode switch
                {
                    3 => 2,
                    2 => 3,

                    1 => 0,
                    0 => 1,

                    _ => null
                };
                break;

            // Codes 4 to 8 have no partner in this set; 9 and 10 swap instead.
            case AnimationSet._6Direction:
                swapAnimationCode = animationCode switch
                {
                    3 => 2,
                    2 => 3,

                    1 => 0,
                    0 => 1,

                    9 => 10,
                    10 => 9,

                    _ => null
                };
                break;

            // Unlike _6Direction, this set swaps 6 and 7 rather than 9 and 10.
            case AnimationSet._6DirectionInverted:
                swapAnimationCode = animationCode switch
                {
                    7 => 6,
                    6 => 7,

                    3 => 2,
                    2 => 3,

                    1 => 0,
                    0 => 1,

                    _ => null
                };
                break;

            // Codes 4 and 5 are left unpaired here, so they return false.
            case AnimationSet._8Direction:
                swapAnimationCode = animationCode switch
                {
                    7 => 6,
                    6 => 7,

                    3 => 2,
                    2 => 3,

                    1 => 0,
                    0 => 1,

                    8 => 9,
                    9 => 8,

                    _ => null
                };
                break;

            // Codes 2 and 3 have no partner in this set.
            case AnimationSet._8MeleeDirection:
                swapAnimationCode = animationCode switch
                {
                    0 => 1,
                    1 => 0,

                    6 => 7,
                    7 => 6,

                    4 => 5,
                    5 => 4,

                    _ => null
                };
                break;

            // Every code from 4 to 11 is paired, but 2 and 3 are not.
            case AnimationSet._8MeleeDirectionIdle:
                swapAnimationCode = animationCode switch
                {
                    0 => 1,
                    1 => 0,

                    8 => 9,
                    9 => 8,

                    4 => 5,
                    5 => 4,

                    6 => 7,
                    7 => 6,

                    10 => 11,
                    11 => 10,

                    _ => null
                };
                break;

            case AnimationSet._2Direction:
                swapAnimationCode = animationCode switch
                {
                    0 => 1,
                    1 => 0,

                    _ => null
                };
                break;

            // Only 6 and 7 swap here; for example, code 0 returns null and false.
            case AnimationSet._8DirectionIdle:
                swapAnimationCode = animationCode switch
                {
                    6 => 7,
                    7 => 6,

                    _ => null
                };
                break;

            case AnimationSet._8DirectionMove:
                swapAnimationCode = animationCode switch
                {
                    2 => 3,
                    3 => 2,

                    _ => null
                };
                break;

            case AnimationSet._8DirectionAttack:
                swapAnimationCode = animationCode switch
                {
                    2 => 3,
                    3 => 2,

                    4 => 5,
                    5 => 4,

                    _ => null
                };
                break;

            default:
                swapAnimationCode = null;
                break;
        }

        // The return value matches whether the out value is set, so callers can test the bool and
        // then read swapAnimationCode.Value.
        return swapAnimationCode != null;
    }

    /// <summary>
    /// Only _6DirectionInverted and _8Direction are handled, and both give 0. Any other set throws
    /// ArgumentOutOfRangeException, so callers must know the set is one of these two.
    /// </summary>
    public static int GetBorealIdleAnimationCode(AnimationSet animationSet) =>
        animationSet switch
        {
            AnimationSet._6DirectionInverted => 0,
            AnimationSet._8Direction => 0,
            _ => throw new ArgumentOutOfRangeException(nameof(animationSet), animationSet, null)
        };
}
