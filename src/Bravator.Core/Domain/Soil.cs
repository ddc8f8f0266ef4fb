/*
 * Per-point lists of tile soils and companion tile soils, plus a set of centre points and an
 * obstacle flag; every collection starts empty.
 */
using System.Collections.Generic;
using Bravator.Core.Common;

namespace Bravator.Core.Domain
{
    public class Soil
    {
        public Dictionary<Point, List<TileSoil>> TileSoils { get; } = new Dictionary<Point, List<TileSoil>>();
        public Dictionary<Point, List<TileSoil>> CompanionTileSoils { get; } = new Dictionary<Point, List<TileSoil>>();
        public HashSet<Point> Centers { get; } = new HashSet<Point>();
        public bool HasObstacles { get; set; }
    }
}
