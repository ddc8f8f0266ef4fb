/*
 * Holds a duplicate-free set of locations and a settable holiday building that is null until
 * assigned.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain
{
    public class NomadLand
    {
        public HashSet<Point> Locations { get; } = new HashSet<Point>();
        public IBuilding HolidayBuilding { get; set; }
    }
}
