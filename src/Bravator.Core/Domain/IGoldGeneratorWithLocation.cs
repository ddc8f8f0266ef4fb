/*
 * Gold source on the grid with an id, a main location and alternative locations, plus its
 * remaining gold.
 */
using System;
using Bravator.Core.Common;

namespace Bravator.Core.Domain
{
    public interface IGoldGeneratorWithLocation
    {
        Guid Id { get; }
        Point Location { get; }
        Point[] AlternativeLocations { get; }
        bool IsEmpty { get; }
        int GetGoldLeft();
    }
}
