/*
 * State codes for regular bosses, from idle through preparing and attacking to disabled.
 */
namespace Bravator.Core.Domain.Units.BaseBoss
{
    public enum RegularBossStateCode
    {
        None,
        Idle,
        StartPreparing,
        Preparing,
        Attack,
        Attacking,
        Disabled
    }
}
