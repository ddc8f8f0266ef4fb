/*
 * Animation codes for the trojan bravator. They cover disembarking, walking, and deaths before and
 * after its cast, all in two facings, plus explosion, waiting to die and waiting to resurrect.
 */
namespace SceneMain.Components.Animations.TrojanBravator
{
    public enum TrojanBravatorAnimationCode
    {
        DisembarkationBack = 0,
        DisembarkationFront = 1,
        DeathAfterCastBack = 2,
        DeathAfterCastFront = 3,
        DeathBeforeCastBack = 4,
        DeathBeforeCastFront = 5,
        WalkBack = 6,
        WalkFront = 7,
        Explosion = 8,
        WaitingToResurrect = 9,
        WaitingToDeathBack = 10,
        WaitingToDeathFront = 11
    }
}
