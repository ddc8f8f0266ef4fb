/*
 * Tracks which map points are out of fog by combining a permanent set of unfogged locations with
 * temporary light sources, and reports changes through the mission messenger. Unfog reveals points
 * for good. A dynamic light source lifts fog only while it is registered, so removing one refogs
 * just the points that neither another source nor a permanent unfog still covers.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;

namespace Bravator.Core.Domain.Services
{
    public class FogService
    {
        private readonly MissionMessenger _messenger;
        private readonly List<LightSource> _dynamicLightSources = new List<LightSource>();

        public FogService(MissionMessenger messenger)
        {
            _messenger = messenger;
        }

        public HashSet<Point> UnfoggedLocations { get; } = new HashSet<Point>();

        public bool PointIsFog(Point location)
        {
            // A point is fogged only when it is not permanently unfogged and lies in no registered
            // light source.
            return !UnfoggedLocations.Contains(location) && _dynamicLightSources.All(x => !x.Locations.Contains(location));
        }

        public bool PointIsFullFog(Point location)
        {
            // Full fog also needs every neighbour to be fogged, so a point next to any revealed
            // cell is not full fog.
            return PointIsFog(location) && location.GetNeighboursHashSet().All(PointIsFog);
        }

        public void Unfog(IEnumerable<Point> locations)
        {
            foreach (var location in locations)
            {
                // Add returns false for points already unfogged, so each point raises the unfogged
                // event once.
                if (UnfoggedLocations.Add(location))
                {
                    _messenger.LocationUnfoggedEventHandler.Invoke(new LocationUnfoggedEventArgs(location));
                }
            }
        }

        public bool TryAddDynamicLightSource(LightSource lightSource)
        {
            if (lightSource == null || _dynamicLightSources.Contains(lightSource))
            {
                return false;
            }
            _dynamicLightSources.Add(lightSource);
            // Only points that are not permanently unfogged are announced as revealed.
            foreach (var location in lightSource.Locations.Where(x => !UnfoggedLocations.Contains(x)))
            {
                _messenger.LocationUnfoggedEventHandler.Invoke(new LocationUnfoggedEventArgs(location));
            }
            return true;
        }

        public bool TryRemoveDynamicLightSource(LightSource lightSource)
        {
            if (!_dynamicLightSources.Remove(lightSource))
            {
                return false;
            }
            // The source is removed first so PointIsFog ignores it; points still lit by another
            // source or unfogged for good are not announced.
            foreach (var location in lightSource.Locations.Where(PointIsFog))
            {
                _messenger.LocationFogged(location);
            }
            return true;
        }
    }
}
