/*
 * Medevac animation codes with explicit values; Cast has no Back/Front pair, and the idle pair
 * follows it.
 */
namespace Bravator.Core.Domain.Units.MedevacBravatorBehaviour
{
    public enum MedevacBravatorUnitAnimationCode
    {
        BackDead = 0,
        FrontDead = 1,
        BackMove = 2,
        FrontMove = 3,
        Cast = 4,
        BackIdle = 5,
        FrontIdle = 6
    }
}
