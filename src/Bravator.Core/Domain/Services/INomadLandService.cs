/*
 * Exposes the nomad land tile points and finds the nomad land that holds a location.
 */
using System.Collections.Generic;
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Services
{
    public interface INomadLandService
    {
        HashSet<Point> NomadLandTiles { get; }
        bool TryGetNomadLandByLocation(Point location, out NomadLand nomadLand);
    }
}
