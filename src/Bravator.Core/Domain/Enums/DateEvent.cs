/*
 * Names the seasonal events a calendar date can fall into; None means neither.
 */
namespace Bravator.Core.Domain.Enums
{
    public enum DateEvent
    {
        None,
        Halloween,
        NewYear
    }
}
