/*
 * Default warrior state codes, numbered implicitly from zero in declaration order.
 */
namespace Bravator.Core.Domain.Units.DefaultWarriorBehaviour
{
    public enum DefaultWarriorStateCode
    {
        Idle,
        Stationing,
        Chasing,
        Fighting,
        Supporting,
        Escaping,
        Frozen
    }
}
