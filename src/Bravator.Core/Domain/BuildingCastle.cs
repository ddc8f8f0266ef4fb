/*
 * A castle building that holds rune perks in a single slot and can be tagged as the main building.
 */
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;

namespace Bravator.Core.Domain
{
    public class BuildingCastle : BaseBuilding, IEntityWithRunes
    {
        public const string MainBuildingTag = "MainBuilding";

        public BuildingCastle(IBuildingModel buildingModel, Point location, bool isMainBuilding) : base(buildingModel, location, null)
        {
            if (isMainBuilding)
            {
                Tags = new[] { MainBuildingTag };
            }
        }

        public override EntityType EntityType => EntityType.Castle;
        public List<Perk> RunePerks { get; } = new List<Perk>();
        public int RuneSlotCount => 1;

        public bool CanAddRune(string runeCode)
        {
            // Refuses when the one slot is full or the rune code is not in game data; needs
            // GameDataManager.Instance to be set.
            return RunePerks.Count < RuneSlotCount && GameDataManager.Instance.Runes.HasItem(runeCode);
        }

        public void AddRune(string runeCode)
        {
            // Invalid runes are ignored silently; a valid rune's perk code is looked up and stored
            // as a Perk.
            if (!CanAddRune(runeCode))
            {
                return;
            }
            var rune = GameDataManager.Instance.Runes.GetItem(runeCode);
            RunePerks.Add(new Perk(GameDataManager.Instance.Perks.GetItem(rune.PerkCode)));
        }
    }
}
