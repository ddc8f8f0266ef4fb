/*
 * Animation codes for the demolisher bravator: run and death in two facings, waiting to resurrect,
 * and Destroy.
 */
namespace SceneMain.Components.Animations.TrojanBravator
{
    public enum DemolisherBravatorAnimationCode
    {
        DeathBack = 0,
        DeathFront = 1,
        RunBack = 2,
        RunFront = 3,
        WaitingToResurrect = 4,
        Destroy = 5
    }
}
