/*
 * Part of a wave tied to one bravator spawn point, holding a count per bravator code. Location
 * always follows the spawn point's location, and the head bravator is assigned later through its
 * setter.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain
{
    public class WavePart
    {
        public WavePart(Wave wave, BravatorSpawnPoint bravatorSpawnPoint, Dictionary<string, int> bravatorCount)
        {
            Id = Guid.NewGuid();
            Wave = wave;
            BravatorSpawnPoint = bravatorSpawnPoint;
            BravatorCount = bravatorCount;
        }

        public Guid Id { get; }
        public Wave Wave { get; }
        public BravatorSpawnPoint BravatorSpawnPoint { get; }
        public Point Location => BravatorSpawnPoint.Location;
        public Dictionary<string, int> BravatorCount { get; }
        public IUnit HeadBravator { get; set; }
    }
}
