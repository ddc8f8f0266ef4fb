/*
 * Adds every alive building within square range 1 of a point to a set the caller supplies. Results
 * build up in that set rather than a new one, so calls for several points can share it.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Transactions.Spells
{
    public static class FortificationSpell
    {
        public static void GetSuitableBuildings(Point location, IMissionDataManager missionDataManager, HashSet<IBuilding> result)
        {
            var area = location.GetSquareRangeHashSet(1);
            foreach (var building in missionDataManager.Buildings.Values.Where(x => area.Contains(x.Location) && x.AliveState == AliveState.Alive))
            {
                result.Add(building);
            }
        }
    }
}
