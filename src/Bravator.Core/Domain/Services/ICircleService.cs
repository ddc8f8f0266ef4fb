/*
 * Exposes circle platforms keyed by the map point they occupy.
 */
using System.Collections.Generic;
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Services
{
    public interface ICircleService
    {
        Dictionary<Point, CirclePlatform> CirclePlatforms { get; }
    }
}
