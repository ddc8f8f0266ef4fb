/*
 * State codes for the berserk giga bravator, from regular through its berserk attack phases.
 */
namespace Bravator.Core.Domain.Units.BerserkGigaBravatorBehavior
{
    public enum BerserkGigaBravatorUnitStateCode
    {
        Regular,
        StartBerserk,
        Attack,
        BerserkFiring,
        IndestructibleAfterAttack
    }
}
