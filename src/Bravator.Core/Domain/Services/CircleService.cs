/*
 * Keeps a mutable dictionary of CirclePlatform objects keyed by Point, implementing
 * ICircleService.
 */
using System.Collections.Generic;
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Services
{
    public class CircleService : ICircleService
    {
        public Dictionary<Point, CirclePlatform> CirclePlatforms { get; } = new Dictionary<Point, CirclePlatform>();
    }
}
