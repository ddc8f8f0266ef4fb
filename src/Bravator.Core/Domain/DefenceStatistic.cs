/*
 * Splits defence values into one sector per Direction, chosen by each point's direction.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain
{
    public class DefenceStatistic
    {
        public DefenceStatistic()
        {
            // Every Direction value gets a sector up front, so AddDefence finds a sector for any
            // direction the enum defines.
            foreach (Direction direction in Enum.GetValues(typeof(Direction)))
            {
                Sectors[direction] = new DefenceSectorInfo();
            }
        }

        public Dictionary<Direction, DefenceSectorInfo> Sectors { get; } = new Dictionary<Direction, DefenceSectorInfo>();

        public void AddDefence(Point location, int defence)
        {
            Sectors[location.GetPointDirection()].AddSource(location, defence);
        }
    }
}
