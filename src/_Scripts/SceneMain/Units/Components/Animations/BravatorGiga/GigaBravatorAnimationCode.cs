/*
 * Animation codes for the giga bravator. Walk, attack and death each have a normal and a berserk
 * version, with ChangeForm codes for the switch between them. Each comes in Front and Back
 * facings.
 */
namespace SceneMain.Components.Animations.BravatorGiga
{
    public enum GigaBravatorAnimationCode
    {
        WalkFront = 0,
        WalkBack = 1,
        AttackFront = 2,
        AttackBack = 3,
        DeathFront = 4,
        DeathBack = 5,
        BerserkDeathFront = 6,
        BerserkDeathBack = 7,
        WaitingToResurrect = 8,
        BerserkAttackBack = 9,
        BerserkAttackFront = 10,
        ChangeFormBack = 11,
        ChangeFormFront = 12,
        BerserkWalkFront = 13,
        BerserkWalkBack = 14,
        StatueActivated = 15
    }
}
