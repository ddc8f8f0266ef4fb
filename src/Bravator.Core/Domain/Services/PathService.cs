/*
 * Builds a cost field over the map locations and two flow field observers on top of it, and turns
 * a position and a goal into a movement direction. Blocking a cell updates the cost field and
 * resets the cell flow field observer. Movement follows the cell flow field toward the goal's cell
 * and falls back to heading straight for the goal.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Pathfinding;
using UnityEngine;

namespace Bravator.Core.Domain.Services
{
    public class PathService
    {
        private readonly MissionMessenger _missionMessenger;
        /// <summary>
        /// Targets already reported as unreachable, so each target sends at most one path-not-found
        /// message.
        /// </summary>
        private readonly HashSet<Point> _reportedTargets = new HashSet<Point>();

        public PathService(IEnumerable<Point> locations, MissionMessenger missionMessenger)
        {
            _missionMessenger = missionMessenger;
            CostField = new CostField(locations);
            CellFlowFieldObserver = new CellFlowFieldObserver(CostField);
            SquadFlowFieldObserver = new SquadFlowFieldObserver(CostField);
        }

        public CostField CostField { get; }
        public CellFlowFieldObserver CellFlowFieldObserver { get; }
        public SquadFlowFieldObserver SquadFlowFieldObserver { get; }

        public void SetBlocked(Point location, bool blocked)
        {
            CostField.SetBlocked(location, blocked);
            CellFlowFieldObserver.Reset();
        }

        public bool TryGetMoveDirection(Vector2 position, Vector2 goal, out Vector3 direction)
        {
            direction = Vector3.zero;
            // Positions round to the nearest grid cell, e.g. (2.6, 3.4) maps to cell (3, 3).
            var from = new Point(Mathf.RoundToInt(position.x), Mathf.RoundToInt(position.y));
            var target = new Point(Mathf.RoundToInt(goal.x), Mathf.RoundToInt(goal.y));
            Vector2 next;
            if (from.Equals(target))
            {
                next = goal;
            }
            else
            {
                var field = CellFlowFieldObserver.Get(target);
                // With no field, or one that does not reach the start cell, the unit heads
                // straight for the goal.
                if (field == null || !field.Reaches(from))
                {
                    // A target is reported only when a field exists and the target was not
                    // reported before.
                    if (field != null && _reportedTargets.Add(target))
                    {
                        _missionMessenger?.PathNotFound(field);
                    }

                    next = goal;
                }
                else if (field.TryGetNextLocation(from, out var nextLocation))
                {
                    next = new Vector2(nextLocation.X, nextLocation.Y);
                }
                else
                {
                    // With no next cell, the unit also falls back to heading straight for the
                    // goal.
                    next = goal;
                }
            }

            var step = next - position;
            // Already at the point: no direction is given and the result is false.
            if (step.sqrMagnitude < 0.0001f)
            {
                return false;
            }

            step = step.normalized;
            // Map y becomes the vector's x and map x its z, with zero height.
            direction = new Vector3(step.y, 0f, step.x);
            return true;
        }
    }
}
