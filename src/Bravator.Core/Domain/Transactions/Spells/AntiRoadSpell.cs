/*
 * Picks roads for a road-removal spell, shortest first by number of road parts, optionally only
 * completed ones.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData.Models;

namespace Bravator.Core.Domain.Transactions.Spells
{
    public static class AntiRoadSpell
    {
        public static List<Road> GetCardsToDelete(SpellModel spell, IMissionDataManager missionDataManager, bool onlyCompleted, out int roadsToDelete)
        {
            var roads = missionDataManager.Roads.Values
                .Where(x => !onlyCompleted || x.IsCompleted)
                .OrderBy(x => x.RoadParts.Count)
                .ToList();
            // A positive AddFlat caps the count, so AddFlat 2 with 5 roads picks the 2 shortest; a
            // null, zero or negative AddFlat takes every road.
            var count = spell.AddFlat > 0 ? (int)spell.AddFlat : roads.Count;
            var result = roads.Take(count).ToList();
            roadsToDelete = result.Count;
            return result;
        }
    }
}
