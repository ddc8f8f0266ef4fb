/*
 * Holds one shared default, the target location, set to Point.Center.
 */
using Bravator.Core.Common;

public static class Constants
{
    public static readonly Point DefaultBravatorTargetLocation = Point.Center;
}
