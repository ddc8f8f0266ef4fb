/*
 * Animation codes for monsters: idle, walk, attack, death and support, each in Front and Back
 * facings.
 */
namespace SceneMain.Components.Animations.Monster
{
    public enum MonsterAnimationCode
    {
        IdleFront = 0,
        IdleBack = 1,
        WalkFront = 2,
        WalkBack = 3,
        AttackFront = 4,
        AttackBack = 5,
        DeathFront = 6,
        DeathBack = 7,
        SupportFront = 8,
        SupportBack = 9
    }
}
