/*
 * Animation codes for the default boreal unit, in Front and Back facings. They include attack
 * transitions, death, waiting to resurrect and being inside a house.
 */
namespace SceneMain.Components.Animations.DefaultBorealUnit
{
    public enum DefaultBorealUnitAnimationCode
    {
        IdleFront = 0,
        IdleBack = 1,
        WalkFront = 2,
        WalkBack = 3,
        AttackFrontTransition = 4,
        AttackBackTransition = 5,
        AttackFront = 6,
        AttackBack = 7,
        DeathFront = 8,
        DeathBack = 9,
        WaitingToResurrect = 10,
        InsideHouse = 11
    }
}
