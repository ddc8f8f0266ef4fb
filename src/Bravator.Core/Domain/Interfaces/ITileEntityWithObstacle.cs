/*
 * An entity with a Guid id, a Vector2 position and an IObstacle.
 */
using System;
using Bravator.Core.Domain.Obstacles;
using UnityEngine;

namespace Bravator.Core.Domain.Interfaces
{
    public interface ITileEntityWithObstacle
    {
        Guid Id { get; }
        Vector2 Position { get; }
        IObstacle Obstacle { get; }
    }
}
