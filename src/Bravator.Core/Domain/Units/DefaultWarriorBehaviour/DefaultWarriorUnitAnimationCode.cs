/*
 * Default warrior animation codes with explicit values; each Back value is even and its Front
 * partner comes right after it.
 */
namespace Bravator.Core.Domain.Units.DefaultWarriorBehaviour
{
    public enum DefaultWarriorUnitAnimationCode
    {
        BackAttack = 0,
        FrontAttack = 1,
        BackDead = 2,
        FrontDead = 3,
        BackIdle = 4,
        FrontIdle = 5,
        BackMove = 6,
        FrontMove = 7
    }
}
