/*
 * Carries the points of one walk step so that listeners can move the final boss along them.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Units.BossFinal
{
    public class BossFinalWalkEventArgs : EventArgs
    {
        public BossFinalWalkEventArgs(HashSet<Point> path)
        {
            Path = path;
        }

        public HashSet<Point> Path { get; }
    }
}
