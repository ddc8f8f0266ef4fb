/*
 * Two attack blocker kinds, with HasFlag as zero.
 */
namespace Bravator.Core.GameData.Enums
{
    public enum AttackBlockerType
    {
        HasFlag,
        Voidwalker
    }
}
