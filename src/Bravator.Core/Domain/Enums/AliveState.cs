/*
 * Names the life stages a unit can be in.
 */
namespace Bravator.Core.Domain.Enums
{
    public enum AliveState
    {
        Alive,
        MarkedToDie,
        Death,
        Dead
    }
}
