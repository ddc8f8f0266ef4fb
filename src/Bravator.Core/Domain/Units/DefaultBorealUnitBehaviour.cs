/*
 * Holds one nested enum listing the state codes, from Idle to Stunned, that a default boreal unit
 * can take.
 */
namespace Bravator.Core.Domain.Units
{
    public static class DefaultBorealUnitBehaviour
    {
        public enum DefaultBorealUnitStateCode
        {
            Idle,
            Exploring,
            ChasingTarget,
            Combat,
            Healing,
            Shopping,
            CollectTreasure,
            DeliveringRelic,
            TeleportingBack,
            Frozen,
            Stunned
        }
    }
}
