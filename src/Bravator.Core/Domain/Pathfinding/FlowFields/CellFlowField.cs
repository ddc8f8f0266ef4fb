/*
 * Computes a distance from a target tile to every passable tile reachable through four-way steps.
 * It then steers a location towards the neighbour, diagonals included, with the lowest distance.
 * Build runs once in the constructor against the cost field as it stands then, so later cost
 * changes need a new field. GetMapVector converts a cell to its tile, finds the next tile and
 * returns a normalized direction with map X on the vector's Z axis and map Y on its X axis.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using UnityEngine;

namespace Bravator.Core.Domain.Pathfinding.FlowFields
{
    public class CellFlowField : IFlowField
    {
        /// <summary>
        /// The first four entries are the orthogonal steps used by Build. All eight are tried when
        /// choosing the next location.
        /// </summary>
        private static readonly Point[] Steps =
        {
            new Point(0, 1), new Point(1, 0), new Point(0, -1), new Point(-1, 0),
            new Point(1, 1), new Point(1, -1), new Point(-1, -1), new Point(-1, 1)
        };

        private readonly CostField _costField;
        /// <summary>
        /// Distance from each reached tile to the target, 0 at the target itself. A tile missing
        /// here is unreachable, which is what Reaches tests.
        /// </summary>
        private readonly Dictionary<Point, int> _distances = new Dictionary<Point, int>();

        public CellFlowField(CostField costField, Point target, PathfindingMode mode)
        {
            _costField = costField;
            Target = target;
            Mode = mode;
            Build();
        }

        public PathfindingMode Mode { get; }

        public int MaxX => _costField.MaxX;
        public int MaxY => _costField.MaxY;
        public Point Target { get; }

        public bool Reaches(Point location) => _distances.ContainsKey(location);

        public FlowFieldDirection GetMapVector(Cell cell)
        {
            // Mathf.RoundToInt rounds each coordinate to the nearest tile, and an exact half goes
            // to the even integer.
            var location = new Point(Mathf.RoundToInt((float)cell.X / Cell.CellsPerTileSide), Mathf.RoundToInt((float)cell.Y / Cell.CellsPerTileSide));
            if (!TryGetNextLocation(location, out var next))
            {
                // At the target or at an unreached tile, the direction is the zero vector.
                return new FlowFieldDirection(Vector3.zero);
            }

            return new FlowFieldDirection(new Vector3(next.Y - location.Y, 0f, next.X - location.X).normalized);
        }

        public bool TryGetNextLocation(Point location, out Point next)
        {
            next = location;
            // The target, at distance 0, has nowhere closer to go.
            if (!_distances.TryGetValue(location, out var best) || best == 0)
            {
                return false;
            }

            foreach (var step in Steps)
            {
                var candidate = new Point(location.X + step.X, location.Y + step.Y);
                // Strict less-than keeps the first of equally close neighbours in Steps order, so
                // orthogonal steps win ties over diagonals. A diagonal only needs the diagonal
                // tile itself to have a distance.
                if (_distances.TryGetValue(candidate, out var distance) && distance < best)
                {
                    best = distance;
                    next = candidate;
                }
            }

            // Returns false when no neighbour is strictly closer, leaving next equal to location.
            return !next.Equals(location);
        }

        private void Build()
        {
            var queue = new Queue<Point>();
            _distances[Target] = 0;
            queue.Enqueue(Target);
            // A tile is enqueued again whenever its distance improves, so in full mode it can be
            // processed several times until its distance stops dropping. In simple mode every step
            // costs 1, and this is a plain breadth-first search.
            while (queue.Count > 0)
            {
                var current = queue.Dequeue();
                var distance = _distances[current];
                for (var i = 0; i < 4; i++)
                {
                    var neighbour = new Point(current.X + Steps[i].X, current.Y + Steps[i].Y);
                    // Blocked or out-of-range tiles never receive a distance, so paths lead around
                    // them.
                    if (!_costField.IsPassable(neighbour))
                    {
                        continue;
                    }

                    // A full path weighs each step by the cost of the location it enters, a simple one counts the steps.
                    var next = distance + (Mode == PathfindingMode.Full ? _costField.GetCost(neighbour) : 1);
                    // Only a strictly shorter distance is stored and re-queued, which is what lets
                    // the loop end.
                    if (_distances.TryGetValue(neighbour, out var known) && known <= next)
                    {
                        continue;
                    }

                    _distances[neighbour] = next;
                    queue.Enqueue(neighbour);
                }
            }
        }
    }
}
