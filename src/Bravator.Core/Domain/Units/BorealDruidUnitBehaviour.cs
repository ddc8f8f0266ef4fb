/*
 * A static holder for the boreal druid's state codes, covering exploring, combat, support,
 * shopping, relic delivery, and being frozen or stunned.
 */
namespace Bravator.Core.Domain.Units
{
    public static class BorealDruidUnitBehaviour
    {
        public enum BorealDruidUnitStateCode
        {
            Idle,
            Exploring,
            Exalting,
            ChasingTarget,
            Combat,
            Support,
            MovingToSupport,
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
