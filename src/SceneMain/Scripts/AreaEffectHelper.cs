/*
 * Builds AreaEffectView objects that list the tiles an effect covers and the buildings, castles
 * and camps inside them. The perk/buff overload uses the influence zone around the location as a
 * circle when the effect is an area aura, and otherwise a square around the location. It then
 * gathers entities from the mission, castle and warrior services. The spell overload uses the
 * first spell of type ShowTileRadius to size a square and gathers buildings and castle structures.
 * The boreal and holiday variants return only a tile set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Services;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;

namespace SceneMain.Helpers
{
    public static class AreaEffectHelper
    {
        /// <summary>
        /// Range passed to GetSquareRangeHashSet for the default square areas, which are tagged
        /// AreaType.Square3X3.
        /// </summary>
        private const int SquareRange = 1;

        public static AreaEffectView GetAreaEffect(
            Point location,
            string perkCode,
            string buffCode,
            IBuilding providerBuilding,
            IMissionDataManager missionDataManager,
            CastleService castleService,
            WarriorService warriorService)
        {
            // With neither a perk nor a buff code there is no effect, so the method returns null
            // and no view is made.
            if (string.IsNullOrEmpty(perkCode) && string.IsNullOrEmpty(buffCode))
            {
                return null;
            }

            // The aura check resolves a buff to its perk when no perk code is given.
            var view = IsAura(perkCode, buffCode)
                ? new AreaEffectView(AreaType.Circle, missionDataManager.InfluenceZones.GetZoneByLocation(location))
                : new AreaEffectView(AreaType.Square3X3, location.GetSquareRangeHashSet(SquareRange));
            // The providing building is left out of its own area; with no provider the id is null,
            // and since no Guid equals null, no building is excluded.
            AddBuildings(view, missionDataManager, providerBuilding?.Id);
            // A castle counts when any one of its locations overlaps the area, not only when it
            // lies fully inside.
            view.Castles.AddRange(castleService.Castles.Values.Where(x => x.Locations.Overlaps(view.Locations)).Select(x => x.Id));
            // Only the squads of alive units that are warrior camps are taken. Distinct keeps a
            // camp with several alive units in the area to a single entry.
            view.Camps.AddRange(warriorService.Units
                .Where(x => x.AliveState == AliveState.Alive)
                .Select(x => x.Squad)
                .OfType<IWarriorCamp>()
                .Where(x => view.Locations.Contains(x.Location))
                .Distinct());
            // Boreal camps are matched by the location of their boreal building.
            view.BorealCamps.AddRange(warriorService.BorealCamps.Values.Where(x => view.Locations.Contains(x.BorealBuilding.Location)));
            return view;
        }

        public static AreaEffectView GetAreaEffect(
            Point location,
            string[] spells,
            GameDataManager gameDataManager,
            IMissionDataManager missionDataManager)
        {
            // Spells are checked in array order; unknown codes and other spell types are skipped,
            // and the first ShowTileRadius spell decides the area.
            foreach (var code in spells)
            {
                if (!gameDataManager.Spells.TryGetItem(code, out var spell) || spell.SpellType != SpellType.ShowTileRadius)
                {
                    continue;
                }

                // AddFlat is truncated toward zero and clamped at zero; for example, 2.7 gives
                // range 2 and -1 gives range 0.
                var view = new AreaEffectView(AreaType.Square3X3, location.GetSquareRangeHashSet(Math.Max(0, (int)spell.AddFlat)));
                AddBuildings(view, missionDataManager, null);
                // Several castle parts can share one structure, so the structure ids are made
                // distinct, and parts without a structure are skipped.
                view.Castles.AddRange(missionDataManager.CastleParts.Values
                    .Where(x => x.Structure != null && view.Locations.Contains(x.Location))
                    .Select(x => x.Structure.Id)
                    .Distinct());
                return view;
            }

            // An empty array or one with no ShowTileRadius spell yields null.
            return null;
        }

        public static AreaEffectView GetBorealAreaEffect(Point location)
        {
            // The boreal flag makes AreaViewController draw this area with the boreal border
            // sprites and colour.
            return new AreaEffectView(AreaType.Square3X3, location.GetSquareRangeHashSet(SquareRange), true);
        }

        public static AreaEffectView GetHolidayAreaEffect(Point location, INomadLandService nomadLandService)
        {
            // The nomad land's locations are copied into a new set for a road-type area; the
            // result is null when no nomad land covers the location.
            return nomadLandService.TryGetNomadLandByLocation(location, out var nomadLand)
                ? new AreaEffectView(AreaType.Road, new HashSet<Point>(nomadLand.Locations))
                : null;
        }

        /// <summary>
        /// Returns true only when the effective perk has category AreaAuraBonus. A given perk code
        /// wins over the buff. For example, with an empty perk code and a known buff whose PerkCode
        /// names an aura perk, the result is true. The method reads GameDataManager.Instance rather
        /// than a passed-in manager.
        /// </summary>
        private static bool IsAura(string perkCode, string buffCode)
        {
            var data = GameDataManager.Instance;
            if (string.IsNullOrEmpty(perkCode) && data.Buffs.TryGetItem(buffCode, out var buff))
            {
                perkCode = buff.PerkCode;
            }

            return !string.IsNullOrEmpty(perkCode)
                   && data.Perks.TryGetItem(perkCode, out var perk)
                   && perk.PerkCategory == PerkCategory.AreaAuraBonus;
        }

        /// <summary>
        /// Towers are never added. A building counts when its single Location lies inside the area.
        /// </summary>
        private static void AddBuildings(AreaEffectView view, IMissionDataManager missionDataManager, Guid? excludedId)
        {
            view.Buildings.AddRange(missionDataManager.Buildings.Values
                .Where(x => !(x is Tower) && x.Id != excludedId && view.Locations.Contains(x.Location))
                .Select(x => x.Id));
        }
    }
}
