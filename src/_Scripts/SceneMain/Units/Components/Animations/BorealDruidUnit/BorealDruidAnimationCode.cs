/*
 * Animation codes for the boreal druid unit. Most actions come as Front and Back pairs for the
 * facing. There are transition codes into an action, and states for waiting to resurrect and being
 * inside a house.
 */
namespace SceneMain.Components.Animations.BorealDruidUnit
{
    public enum BorealDruidUnitAnimationCode
    {
        IdleFront = 0,
        IdleBack = 1,
        WalkFront = 2,
        WalkBack = 3,
        ActionFrontTransition = 4,
        ActionBackTransition = 5,
        ActionFront = 6,
        ActionBack = 7,
        ActionWalkFront = 8,
        ActionWalkBack = 9,
        DeathFront = 10,
        DeathBack = 11,
        WaitingToResurrect = 12,
        InsideHouse = 13
    }
}
