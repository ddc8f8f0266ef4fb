/*
 * Animation codes for the fortified warrior. They extend the warrior set with sit-down and
 * hold-to-attack poses in both facings, which shifts the numbers of walk and resurrect.
 */
namespace SceneMain.Components.Animations.DefaultWarrior
{
    public enum FortifiedWarriorAnimationCode
    {
        AttackBack = 0,
        AttackFront = 1,
        DeathBack = 2,
        DeathFront = 3,
        IdleBack = 4,
        IdleFront = 5,
        SitDownBack = 6,
        SitDownFront = 7,
        WalkBack = 8,
        WalkFront = 9,
        HoldToAttackBack = 10,
        HoldToAttackFront = 11,
        WaitingToResurrect = 12
    }
}
