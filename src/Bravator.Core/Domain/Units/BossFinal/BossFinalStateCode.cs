/*
 * Phases of the final boss, from inactive through its cast phase to finish.
 */
namespace Bravator.Core.Domain.Units.BossFinal
{
    public enum BossFinalStateCode
    {
        Inactive,
        WaitForWait,
        RuneToptCast,
        Finish
    }
}
