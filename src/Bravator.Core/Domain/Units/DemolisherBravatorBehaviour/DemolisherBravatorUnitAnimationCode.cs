/*
 * Demolisher animation codes; Destroy is the only one without a Back/Front pair.
 */
namespace Bravator.Core.Domain.Units.DemolisherBravatorBehaviour
{
    public enum DemolisherBravatorUnitAnimationCode
    {
        BackDead = 0,
        FrontDead = 1,
        BackMove = 2,
        FrontMove = 3,
        Destroy = 4
    }
}
