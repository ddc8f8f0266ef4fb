using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.LocalizationData;
using UnityEngine;

namespace Bravator.Core.Domain
{
    public class Castle : BaseEntity, IEntityWithRunes
    {
        public List<CastlePart> CastleParts { get; } = new List<CastlePart>();
        public List<Tower> Towers { get; } = new List<Tower>();
        public List<Perk> RunePerks { get; } = new List<Perk>();
        public int RuneSlotCount => CastleParts.Count;
        public override Point Location => CastleParts.Count > 0 ? CastleParts[0].Location : default;

        public Vector2 CentralPosition => CastleParts.Count == 0
            ? Vector2.zero
            : new Vector2((float)CastleParts.Average(x => x.Location.X), (float)CastleParts.Average(x => x.Location.Y));

        public string Title => CastleParts.Count > 0
            ? LocalizationDataManager.Translate(CastleParts[0].BuildingModel.TitleTranslation)
            : string.Empty;

        public void AddPart(CastlePart part)
        {
            part.Structure = this;
            CastleParts.Add(part);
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
            if (!GameDataManager.Instance.Towers.TryGetItem(towerCode, out var towerModel))
            {
                return;
            }
            foreach (var tower in Towers.Where(x => x.CanBeReplaced(towerCode)))
            {
                tower.ChangeModel(towerModel);
            }
        }

        public bool CanAddRune(string runeCode)
        {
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
