/*
 * Wraps a map direction vector from a flow field; the zero vector means there is no next tile.
 */
using UnityEngine;

namespace Bravator.Core.Domain.Pathfinding.FlowFields
{
    public struct FlowFieldDirection
    {
        public FlowFieldDirection(Vector3 mapDirection)
        {
            MapDirection = mapDirection;
        }

        public Vector3 MapDirection { get; }
    }
}
