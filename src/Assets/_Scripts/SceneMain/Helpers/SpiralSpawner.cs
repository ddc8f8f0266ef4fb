/*
 * Creates a prefab for each unit and lays them out in a square spiral around the spawn position,
 * 0.1 units apart. Creation that returns null or throws ArgumentException is skipped and does not
 * advance the position, so the spiral has no gaps. Segment lengths grow 1, 1, 2, 2, 3, 3…, turning
 * to the next direction after each segment. The result maps each placed unit's Id to its instance;
 * a duplicate Id makes Dictionary.Add throw.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using SceneMain.Containers;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain.Helpers
{
    public static class SpiralSpawner
    {
        public static Dictionary<Guid, T> Spawn<T>(this IBaseUnitContainer<T> container, IEnumerable<IUnit> units, Vector2 spawnPosition) where T : class, IEntity3dPrefab
        {
            var dictionary = new Dictionary<Guid, T>();
            var iterationCounter = 0;
            var counterLimit = 1;
            var sideCounter = true; //true x, false z
            var direction = Direction.Right;
            var currentSpawnPos = spawnPosition.ToVector3();

            foreach (var unit in units)
            {
                T instance;
                try
                {
                    instance = container.CreateAndInit(unit, currentSpawnPos);
                }
                catch (ArgumentException)
                {
                    instance = null;
                }

                if (instance != null)
                {
                    dictionary.Add(unit.Id, instance);
                    switch (direction)
                    {
                        case Direction.Top:
                            currentSpawnPos = new Vector3(currentSpawnPos.x, currentSpawnPos.y, currentSpawnPos.z + 0.1f);
                            break;
                        case Direction.Right:
                            currentSpawnPos = new Vector3(currentSpawnPos.x + 0.1f, currentSpawnPos.y, currentSpawnPos.z);
                            break;
                        case Direction.Bottom:
                            currentSpawnPos = new Vector3(currentSpawnPos.x, currentSpawnPos.y, currentSpawnPos.z - 0.1f);
                            break;
                        case Direction.Left:
                            currentSpawnPos = new Vector3(currentSpawnPos.x - 0.1f, currentSpawnPos.y, currentSpawnPos.z);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    iterationCounter++;

                    // Stay on the current side until it has placed counterLimit units.
                    if (iterationCounter < counterLimit)
                        continue;

                    // Every second turn lengthens the side, e.g. limit 1 after the first turn, 2
                    // after the second, then 2, 3, 3.
                    if (sideCounter)
                    {
                        sideCounter = false;
                    }
                    else
                    {
                        sideCounter = true;
                        counterLimit++;
                    }

                    iterationCounter = 0;
                    direction = GetNextDirection(direction);
                }
            }

            return dictionary;
        }

        private static Direction GetNextDirection(Direction currentDirection)
        {
            // Steps to the next Direction by its integer value, wrapping back to 0 after 3, so it
            // relies on the enum's numeric order.
            var nextDirection = (int)currentDirection + 1;
            if (nextDirection >= 4) nextDirection = 0;
            currentDirection = (Direction)nextDirection;
            return currentDirection;
        }
    }
}
