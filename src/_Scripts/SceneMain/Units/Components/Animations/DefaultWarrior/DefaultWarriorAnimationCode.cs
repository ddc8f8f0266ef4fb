/*
 * Animation codes for the default warrior: attack, death, idle and walk in Back and Front facings,
 * plus waiting to resurrect.
 */
namespace SceneMain.Components.Animations.DefaultWarrior
{
    public enum DefaultWarriorAnimationCode
    {
        AttackBack = 0,
        AttackFront = 1,
        DeathBack = 2,
        DeathFront = 3,
        IdleBack = 4,
        IdleFront = 5,
        WalkBack = 6,
        WalkFront = 7,
        WaitingToResurrect = 8
    }
}
