/*
 * Animation codes for the medevac bravator: fly, heal and death in two facings, plus waiting to
 * resurrect.
 */
namespace SceneMain.Components.Animations.TrojanBravator
{
    public enum MedevacBravatorAnimationCode
    {
        DeathBack = 0,
        DeathFront = 1,
        FlyBack = 2,
        FlyFront = 3,
        HealBack = 4,
        HealFront = 5,
        WaitingToResurrect = 6
    }
}
