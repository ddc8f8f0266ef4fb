/*
 * Groups castle parts and towers into one structure; adding either sets its back-reference to this
 * castle, and parts also record their location. Location, title and central position come from the
 * parts, attributes are the float sum over all parts, and rune slots equal the part count.
 * ReplaceAllTowers switches every replaceable tower to one model from the global tower data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using UnityEngine;

namespace Bravator.Core.Domain
{
    public class Castle : BaseEntity, IEntityWithRunes, IEntityWithPerks
    {
        public List<CastlePart> CastleParts { get; } = new List<CastlePart>();
        public List<Tower> Towers { get; } = new List<Tower>();
        public List<Perk> RunePerks { get; } = new List<Perk>();
        public int RuneSlotCount => CastleParts.Count;
        public HashSet<Point> Locations { get; } = new HashSet<Point>();
        public AttackBlockerType AttackBlockerType { get; set; }
        /// <summary>
        /// The first added part stands for the whole castle; with no parts the default point is
        /// returned.
        /// </summary>
        public override Point Location => CastleParts.Count > 0 ? CastleParts[0].Location : default;

        public List<Perk> Perks { get; } = new List<Perk>();

        public Point CentralPosition
        {
            get
            {
                if (CastleParts.Count == 0)
                {
                    return default;
                }
                // Picks the part nearest the parts' average position by Manhattan distance, so the
                // result is always a real part location. Example: parts at (0,0), (1,0) and (3,0)
                // average to (1.33,0), and (1,0) wins at distance 0.33.
                var x = CastleParts.Average(p => p.Location.X);
                var y = CastleParts.Average(p => p.Location.Y);
                return CastleParts.OrderBy(p => Math.Abs(p.Location.X - x) + Math.Abs(p.Location.Y - y)).First().Location;
            }
        }

        public string Title => CastleParts.Count > 0
            ? LocalizationDataManager.Translate(CastleParts[0].BuildingModel.TitleTranslation)
            : string.Empty;

        public void AddPart(CastlePart part)
        {
            part.Structure = this;
            CastleParts.Add(part);
            Locations.Add(part.Location);
        }

        public void AddTower(Tower tower)
        {
            tower.Castle = this;
            Towers.Add(tower);
        }

        public bool CanReplaceAllTowers()
        {
            return Towers.Count > 0;
        }

        public void ReplaceAllTowers(string towerCode)
        {
            // An unknown tower code does nothing; otherwise each tower that accepts the code gets
            // the same model.
            if (!GameDataManager.Instance.Towers.TryGetItem(towerCode, out var towerModel))
            {
                return;
            }
            foreach (var tower in Towers.Where(x => x.CanBeReplaced(towerCode)))
            {
                tower.ChangeModel(towerModel);
            }
        }

        public T GetAttributeValue<T>(AttributeEnum code)
        {
            // Each part's value is read as float, summed and converted with Convert.ChangeType, so
            // an int result rounds the sum to the nearest even: 1.5 plus 1.0 gives 2.5, which
            // becomes 2.
            return (T)Convert.ChangeType(CastleParts.Sum(x => x.GetAttributeValue<float>(code)), typeof(T));
        }

        public T GetAttributeBasicValue<T>(AttributeEnum code)
        {
            return (T)Convert.ChangeType(CastleParts.Sum(x => x.GetAttributeBasicValue<float>(code)), typeof(T));
        }

        public T GetAttributeCurrentValue<T>(AttributeEnum code)
        {
            return (T)Convert.ChangeType(CastleParts.Sum(x => x.GetAttributeCurrentValue<float>(code)), typeof(T));
        }

        public bool IsValueDefault(AttributeEnum code)
        {
            // True when every part reports default, which includes the case of no parts at all.
            return CastleParts.All(x => x.IsValueDefault(code));
        }

        public bool CanAddRune(string runeCode)
        {
            // One rune per castle part: a castle with three parts accepts up to three runes.
            return RunePerks.Count < RuneSlotCount && GameDataManager.Instance.Runes.HasItem(runeCode);
        }

        public void AddRune(string runeCode)
        {
            if (!CanAddRune(runeCode))
            {
                return;
            }
            var rune = GameDataManager.Instance.Runes.GetItem(runeCode);
            RunePerks.Add(new Perk(GameDataManager.Instance.Perks.GetItem(rune.PerkCode)));
        }
    }
}
