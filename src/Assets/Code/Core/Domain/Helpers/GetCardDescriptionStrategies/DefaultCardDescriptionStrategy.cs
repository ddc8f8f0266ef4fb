/*
 * Builds the multi-line text shown for a card by appending sections to one StringBuilder in a
 * fixed order: an optional title, a base description, a mission line, tile side counts and
 * building roles, stat lines built from attributes, property text, holiday power and adaptation
 * elements. The base description is the literal text, a translated template filled by
 * GetStaticCardDescription, or an artifact description. An element code, found either on the
 * template path or from the attributes, is put above everything else at the end.
 * GetStringProperties turns attributes into value-and-icon strings, optionally raised by perk
 * upgrades. The helper methods read data through GameDataManager.Instance, while the public entry
 * mostly uses the gameDataManager it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Core.MissionEnvironment;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Common.Helpers;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Extensions;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Transactions.Spells;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.GameData.Models.DescriptionBuilders.Helpers;
using Bravator.Core.LocalizationData;
using SceneMain.Helpers;
using SceneMain.ObjectInfos;
using SceneMain.Windows.ObjectInfo;
using UnityEngine;

namespace Bravator.Core.Domain.Helpers.GetCardDescriptionStrategies
{
    public static class DefaultCardDescriptionStrategy
    {
        /// <summary>
        /// card may be null, which skips the title and the enchant branch; playableCard is only
        /// passed on to the property description, and hasMissionDescription adds a line formatted
        /// from the current mission.
        /// </summary>
        public static string GetDescription(ICardData model, ICard card, IPlayableCard playableCard, bool hasMissionDescription, IGameDataManager gameDataManager)
        {
            // Filled through ref by TryGetHolidayPower near the end.
            string holidayPower = null;
            StringBuilder description = new StringBuilder();
            string descriptionKey = model.DescriptionTranslation;
            // The title line is only added for a card that carries campaign unit data with a
            // non-null name.
            if (card != null)
            {
                if (card.CampaignBorealUnitData?.Name != null)
                {
                    description.AppendLine(LocalizationDataManager.Translate(model.TitleTranslation));
                }
            }
            // Starts as None and may be set by the template path below, then replaced by the
            // attribute path; if it ends as None, no element header is added.
            var elementCode = ElementCode.None;
            // A literal Description wins over the translation key; the artifact lookup is reached
            // only when both are empty.
            if (!string.IsNullOrEmpty(model.Description))
            {
                description.AppendLine(model.Description);
            }
            else if (!string.IsNullOrEmpty(descriptionKey))
            {
                var staticCardDescription = GetStaticCardDescription(model, out elementCode);
                if (!string.IsNullOrEmpty(staticCardDescription))
                {
                    description.AppendLine(staticCardDescription);
                }
            }
            else
            {
                // TryGetItem means an unknown artifact code adds nothing instead of throwing.
                if (model.CardType == CardType.Artifact && gameDataManager.Artifacts.TryGetItem(model.ArtifactCode, out var artifactModel))
                {
                    description.AppendLine(ArtifactViewHelper.GetArtifactDescription(artifactModel));
                }
            }
            if (hasMissionDescription)
            {
                // The template's placeholders are filled in spell order, one value per supported
                // spell.
                var missionDescriptionParameters = GetMissionDescriptionFormatParameters(model);
                var missionDescription = LocalizationDataManager.Translate(model.MissionDescriptionTranslation);
                description.AppendLine(string.Format(missionDescription, missionDescriptionParameters));
            }
            if (model.CardType == CardType.TileProperty)
            {
                TileModel tileModel = gameDataManager.Tiles.GetItem(model.Code);
                int castleSides = 0;
                int nomadsRoadSides = 0;
                int roadSides = 0;
                // Only road, castle and nomad sides are counted; other ground types fall through
                // the switch.
                foreach (var side in tileModel.Sides)
                {
                    switch (side)
                    {
                        case GroundType.SmallPath:
                            roadSides++;
                            continue;
                        case GroundType.Castle:
                            castleSides++;
                            continue;
                        case GroundType.NomadLand:
                            nomadsRoadSides++;
                            continue;
                    }
                }
                if (castleSides > 0)
                {
                    description.AppendLine(string.Format(LocalizationDataManager.Translate("CastleSideCount"), castleSides));
                }
                if (nomadsRoadSides > 0)
                {
                    description.AppendLine(string.Format(LocalizationDataManager.Translate("NomadLandSideCount"), nomadsRoadSides));
                }
                // Exactly two road sides uses the RoadSideCount text; one, three or four use
                // DeadendState. Example: sides SmallPath, SmallPath, Castle, Castle give a castle
                // line with 2 and a road line with 2.
                if (roadSides == 2)
                {
                    description.AppendLine(string.Format(LocalizationDataManager.Translate("RoadSideCount"), roadSides));
                }
                else if (roadSides > 0)
                {
                    description.AppendLine(string.Format(LocalizationDataManager.Translate("DeadendState"), roadSides));
                }
                // Each Defence plugin adds a Barracks line and each HouseBuffMiner plugin a House
                // line, so several such plugins repeat the line.
                if (tileModel.Buildings != null)
                {
                    foreach (var tileBuilding in tileModel.Buildings)
                    {
                        IBuildingModel building = gameDataManager.Buildings.GetItem(tileBuilding.BuildingCode);
                        if (building.Plugins != null)
                        {
                            foreach (string pluginCode in building.Plugins)
                            {
                                PluginModel pluginModel = gameDataManager.Plugins.GetItem(pluginCode);
                                if (pluginModel.Type == PluginType.Defence)
                                {
                                    description.AppendLine(LocalizationDataManager.Translate("Barracks"));
                                }
                                else if (pluginModel.Type == PluginType.HouseBuffMiner)
                                {
                                    description.AppendLine(LocalizationDataManager.Translate("House"));
                                }
                            }
                        }
                    }
                }
            }
            // Stays null for card types not in the switch, which skips the stats section.
            List<EntityAttributeModel> attributes = null;
            switch (model.CardType)
            {
                case CardType.SpawnObject:
                    attributes = GetSpawnObjectAttributes(model);
                    break;
                case CardType.Tower:
                case CardType.RiverTower:
                    attributes = gameDataManager.Towers.GetItem(model.SpawnObjectCode).Attributes;
                    break;
                case CardType.TileProperty:
                    // Without a unit code the stats come from the first non-temple building on the
                    // tile; no buildings, or only temples, leaves attributes null.
                    if (string.IsNullOrEmpty(model.BorealUnitCode))
                    {
                        attributes = gameDataManager.Tiles.GetItem(model.Code).Buildings
                            ?.Select(x => x.GetBuildingModel(gameDataManager))
                            .Where(x => x.Type != BuildingType.Temple).FirstOrDefault()?.Attributes;
                    }
                    else
                    {
                        attributes = gameDataManager.Warriors.GetItem(model.BorealUnitCode).Attributes;
                    }
                    break;
                case CardType.Mage:
                    // First throws InvalidOperationException when no spell of the card is
                    // ChangeWeaponStrength; the stats come from the unit of the weapon's camp.
                    var weaponCode = model.Spells.Select(x => gameDataManager.Spells.GetItem(x))
                        .First(x => x.SpellType == SpellType.ChangeWeaponStrength).Settings["WeaponCode"];
                    var weapon = gameDataManager.Weapons.GetItem(weaponCode);
                    attributes = gameDataManager.Camps.GetItem(weapon.CampCode).UnitData.Attributes;
                    break;
            }

            if (attributes != null)
            {
                // The card's own DescriptionAttributes replace the default list; the filter keeps
                // the order of the attribute list, not of the filter.
                var attrFilter = model.DescriptionAttributes ?? _defaultEntityAttributes;
                string[] properties;
                ElementCode attrElementCode;
                // For these two enchants the shown values are raised by the perk's upgrades, and
                // the element code comes from the upgrades instead of the attributes.
                if (card?.EnchantCode is EnchantCode.autumnBuff or EnchantCode.summerBuff)
                {
                    var enchant = gameDataManager.Enchants.GetItem(card.EnchantCode);
                    var upgrades = gameDataManager.Perks.GetItem(enchant.Settings["PerkCode"]).Upgrades;
                    properties = GetStringProperties(attributes.Where(x => attrFilter.Contains(x.AttributeCode)).ToArray(), upgrades);
                    attrElementCode = upgrades.GetElementCodeFromUpgrades();
                }
                else
                {
                    properties = GetStringProperties(attributes.Where(x => attrFilter.Contains(x.AttributeCode)).ToArray());
                    attrElementCode = attributes.GetElementCodeFromAttributes();
                }
                // Properties are shown three per line. Example: 7 properties give passes 0, 1 and
                // 2 with ranges [0..3], [3..6] and [6..7].
                for (int pageNumber = 0; pageNumber <= properties.Length / 3; pageNumber++)
                {
                    int startIndex = pageNumber * 3;
                    int endIndex = Math.Min(startIndex + 3, properties.Length);
                    description.AppendLine(string.Join(", ", properties[startIndex..endIndex]));
                }
                // Replaces whatever the template path set, even with None.
                elementCode = attrElementCode;
            }
            var propertyDescription = CardDescriptionHelper.GetCardPropertyDescription(model, card, playableCard);
            if (!string.IsNullOrEmpty(propertyDescription))
            {
                description.AppendLine(propertyDescription);
            }
            if (BuildingViewHelper.TryGetHolidayPower(model, ref holidayPower))
            {
                description.AppendLine(holidayPower);
            }
            if (model.AdaptationElementCodes != null)
            {
                List<string> elementCodes = new List<string>();
                foreach (ElementCode c in model.AdaptationElementCodes)
                {
                    elementCodes.Add(ElementInfoHelper.GetFormattedElementCode(c));
                }

                string adaptationDescription = string.Format(LocalizationDataManager.Translate("Card_Adaptation"), string.Join(" / ", elementCodes));
                description.AppendLine(adaptationDescription);
            }
            if (elementCode != ElementCode.None)
            {
                // Inserting at index 0 puts the element above the title and every other line.
                description.Insert(0, ElementInfoHelper.GetFormattedElementCode(elementCode) + Environment.NewLine);
            }

            return description.ToString();
        }

        /// <summary>
        /// Used when a card sets no DescriptionAttributes; an attribute here without a case in
        /// GetStringProperties produces an empty entry and an error log.
        /// </summary>
        private static readonly AttributeEnum[] _defaultEntityAttributes = new AttributeEnum[]
        {
            AttributeEnum.MaxHealth,
            AttributeEnum.Shield,
            AttributeEnum.Range,
            AttributeEnum.AttackSpeed,
            AttributeEnum.Damage,
            AttributeEnum.RuneSlots,
            AttributeEnum.Defence,
            AttributeEnum.DefencePenetration,
            AttributeEnum.CritChance,
            AttributeEnum.Jump,
            AttributeEnum.Magic
        };

        /// <summary>
        /// Translates the key, then for some card types fills its placeholders with string.Format,
        /// and finally replaces &lt;card_tier&gt; with the tier. elementCode is only set for Rune
        /// and Skill cards; other types not in the switch keep the translated text apart from the
        /// tier.
        /// </summary>
        private static string GetStaticCardDescription(ICardData model, out ElementCode elementCode)
        {
            string description = LocalizationDataManager.Translate(model.DescriptionTranslation);
            elementCode = ElementCode.None;

            switch (model.CardType)
            {
                case CardType.Artifact:
                    // Artifact cards drop the translated text and use the artifact's own
                    // description.
                    description = ArtifactViewHelper.GetArtifactDescription(GameDataManager.Instance.Artifacts.GetItem(model.ArtifactCode));
                    break;
                case CardType.Rune:
                    // The rune is read with the indexer, and without a perk code the template is
                    // left unformatted.
                    var perkCode = GameDataManager.Instance.Runes[model.RuneCode].PerkCode;
                    if (!string.IsNullOrEmpty(perkCode))
                    {
                        var perkModel = GameDataManager.Instance.Perks.GetItem(perkCode);
                        elementCode = perkModel.Upgrades.GetElementCodeFromUpgrades();
                        // With spells, only the first spell fills the template; otherwise the
                        // perk's parameters do.
                        if (model.Spells != null)
                        {
                            var spellModel = GameDataManager.Instance.Spells.GetItem(model.Spells[0]);
                            description = String.Format(description, SpellViewHelper.GetSpellFormatParameters(spellModel));
                        }
                        else
                        {
                            description = String.Format(description, PerkViewHelper.GetStringFormatParameters(perkModel));
                        }
                    }
                    break;
                case CardType.Dictate:
                    // First throws when no spell of the card is InstantDictate; the dictate code
                    // comes from that spell's settings.
                    var dictateCode = model.Spells.Select(x => GameDataManager.Instance.Spells.GetItem(x))
                        .First(x => x.SpellType == SpellType.InstantDictate).Settings["DictateCode"];
                    var dictateModel = GameDataManager.Instance.Dictates.GetItem(dictateCode);
                    description = String.Format(description, DictateViewHelper.GetDictateStringFormatParameters(dictateModel));
                    break;
                case CardType.Spell:
                    // Parameters of all spells are joined in spell order, so the template's
                    // indexes must follow that order; unknown spell codes are skipped, which moves
                    // later values down.
                    if(model.Spells is {Length: > 0})
                    {
                        var spellFormatParameters = new List<object>();
                        foreach(string spellCode in model.Spells)
                        {
                            if(GameDataManager.Instance.Spells.TryGetItem(spellCode, out SpellModel spellModel))
                            {
                                spellFormatParameters.AddRange(SpellViewHelper.GetSpellFormatParameters(spellModel));
                            }
                        }
                        description = String.Format(description, spellFormatParameters.ToArray());
                    }
                    break;
                case CardType.TileProperty:
                    var formatParameters = new List<object>();
                    // Parameter order is: the first non-temple building, then that building's
                    // spells, then the card's first spell.
                    var building = GameDataManager.Instance.Tiles.GetItem(model.Code).Buildings
                        ?.Select(x => x.GetBuildingModel(GameDataManager.Instance))
                        .Where(x => x.Type != BuildingType.Temple).FirstOrDefault();
                    if (building != null)
                    {
                        formatParameters.AddRange(BuildingObjectInfo.GetBuildingStringFormatParameters(building));
                        var buildingSpells = building.Spells;
                        if (buildingSpells != null && buildingSpells.Length > 0)
                        {
                            foreach (string spell in buildingSpells)
                            {
                                if (GameDataManager.Instance.Spells.TryGetItem(spell, out SpellModel spellModel))
                                {
                                    formatParameters.AddRange(SpellViewHelper.GetSpellFormatParameters(spellModel));
                                }
                            }
                        }
                    }
                    if (model.Spells is {Length: > 0}) 
                    {
                        var spell = GameDataManager.Instance.Spells.GetItem(model.Spells[0]);
                        if (spell != null)
                        {
                            switch (spell.SpellType)
                            {
                                // Follows spell, then buff, then perk to get the values for the
                                // range increase.
                                case SpellType.TileIncreaseRange:
                                    string buffCode = spell.Settings["BuffCode"];
                                    var buffModel = GameDataManager.Instance.Buffs.GetItem(buffCode);
                                    var perk = GameDataManager.Instance.Perks.GetItem(buffModel.PerkCode);
                                    formatParameters.AddRange(PerkViewHelper.GetStringFormatParameters(perk));
                                    break;
                                case SpellType.ShowTileRadius:
                                    // Only the flat value is shown for a radius display.
                                    formatParameters.Add(spell.AddFlat);
                                    break;
                                default:
                                    formatParameters.AddRange(SpellViewHelper.GetSpellFormatParameters(spell));
                                    break;
                            }
                        }
                    }
                    
                    description = string.Format(description, formatParameters.ToArray());
                    break;
                case CardType.SpawnObject:
                    // Spawn kinds other than these two keep the template unformatted.
                    switch (model.CardSpawnObject)
                    {
                        case CardSpawnObject.CampaignUnit:
                            var unitTitle = LocalizationDataManager.Translate(model.SpawnObjectUnitModel.TitleTranslation);
                            // Placeholder 0 is the count and 1 the translated unit title.
                            description = String.Format(description, model.SpawnObjectCount, unitTitle);
                            break;
                        case CardSpawnObject.Building:
                            var buildingParameters = BuildingObjectInfo.GetBuildingStringFormatParameters(model.SpawnObjectBuildingModel);
                            if (model.Spells is {Length: > 0})
                            {
                                var spawnSpell = GameDataManager.Instance.Spells.GetItem(model.Spells[0]);
                                if (spawnSpell != null)
                                {
                                    buildingParameters = buildingParameters.Concat(SpellViewHelper.GetSpellFormatParameters(spawnSpell)).ToArray();
                                }
                            }
                            description = String.Format(description, buildingParameters);
                            break;
                    }
                    break;
                case CardType.Skill:
                    if (model.Spells is {Length: > 0})
                    {
                        var spell = GameDataManager.Instance.Spells.GetItem(model.Spells[0]);
                        if (spell != null)
                        {
                            // The commander fills the template, and its play-element perk gives
                            // the element code.
                            string commanderPerkCode = spell.Settings["CommanderCode"];
                            CommanderModel commanderModel = GameDataManager.Instance.Commanders.GetItem(commanderPerkCode);
                            description = string.Format(description, CommanderViewHelper.GetStringFormatParameters(commanderModel));
                            var perkModel = GameDataManager.Instance.Perks.GetItem(commanderModel.PlayElementPerkCode);
                            elementCode = perkModel.Upgrades.GetElementCodeFromUpgrades();
                        }
                    }
                    break;
            }
            // Applied after formatting, so <card_tier> is not read as a format placeholder.
            return description.Replace("<card_tier>", model.Tier.ToString());
        }

        /// <summary>
        /// Returns one string per attribute at the same index, with the upgrade added to the base
        /// value.
        /// </summary>
        private static string[] GetStringProperties(EntityAttributeModel[] attributes, AttributeUpgradeModel[] upgrades = null)
        {
            var x = new string[attributes.Length];
            for (var i = 0; i < attributes.Length; i++)
            {
                EntityAttributeModel attribute = attributes[i];

                var upgradeValue = 0;
                if (upgrades != null)
                {
                    // When several upgrades match, the last one wins, and a flat value is used
                    // before a percent one. Example: BasicValue 200 with AddPercent 15 gives
                    // (int)(200 * 0.15) = 30, shown as 230.
                    foreach (var upgrade in upgrades)
                    {
                        if (upgrade.AttributeCode == attribute.AttributeCode)
                        {
                            if (upgrade.AddFlat != null)
                            {
                                upgradeValue = (int)upgrade.AddFlat.Value;
                            }
                            else if (upgrade.AddPercent != null)
                            {
                                upgradeValue = (int)(attribute.BasicValue * (upgrade.AddPercent.Value / 100f));
                            }
                        }
                    }
                }

                switch (attribute.AttributeCode)
                {
                    case AttributeEnum.MaxHealth:
                        // The base value is truncated to int before the upgrade is added, so 99.7
                        // with upgrade 0 shows 99.
                        x[i] =
                            $"{(int)attribute.BasicValue + upgradeValue} {GameDataManager.Instance.UiSettings.HealthIcon.ToSpriteName()}";
                        continue;
                    case AttributeEnum.Damage:
                        x[i] =
                            $"{(int)attribute.BasicValue + upgradeValue} {GameDataManager.Instance.UiSettings.DamageIcon.ToSpriteName()}";
                        continue;
                    case AttributeEnum.Range:
                        x[i] =
                            $"{(int)attribute.BasicValue + upgradeValue} {GameDataManager.Instance.UiSettings.RangeIcon.ToSpriteName()}";
                        continue;
                    case AttributeEnum.RuneSlots:
                        x[i] =
                            $"{(int)attribute.BasicValue + upgradeValue} {GameDataManager.Instance.UiSettings.RuneSlotsIcon.ToSpriteName()}";
                        continue;
                    case AttributeEnum.AttackSpeed:
                        x[i] =
                            $"{(int)attribute.BasicValue + upgradeValue} {GameDataManager.Instance.UiSettings.AttackSpeedIcon.ToSpriteName()}";
                        continue;
                    case AttributeEnum.Defence:
                        x[i] =
                            $"{(int)attribute.BasicValue + upgradeValue} {GameDataManager.Instance.UiSettings.DefenceIcon.ToSpriteName()}";
                        continue;
                    case AttributeEnum.DefencePenetration:
                        // These two attributes are formatted by the attribute model; crit chance
                        // is shown without an icon.
                        var pValue = AttributeInfoHelper.GetStringValue(GameDataManager.Instance.Attributes.GetItem(attribute.AttributeCode), (int)attribute.BasicValue + upgradeValue);
                        x[i] =
                            $"{pValue} {GameDataManager.Instance.UiSettings.DefencePenetrationIcon.ToSpriteName()}";
                        continue;
                    case AttributeEnum.CritChance:
                        x[i] = AttributeInfoHelper.GetStringValue(GameDataManager.Instance.Attributes.GetItem(attribute.AttributeCode), (int)attribute.BasicValue + upgradeValue);
                        continue;
                }
                // Reached only by attributes without a case above; the empty slot still takes part
                // in the three-per-line join.
                x[i] = string.Empty;
                Debug.LogError($"Description attribute {attribute.AttributeCode} is not yet supported!");
            }
            return x;
        }

        /// <summary>
        /// Adds one value per GoldUpgradeGoldRate or RemoveRoad spell, in spell order, read from
        /// the current mission; other spell types add nothing.
        /// </summary>
        private static object[] GetMissionDescriptionFormatParameters(ICardData cardData)
        {
            var missionParameters = new List<object>();
            foreach (var s in cardData.Spells)
            {
                var spell = GameDataManager.Instance.Spells.GetItem(s);
                switch (spell.SpellType)
                {
                    case SpellType.GoldUpgradeGoldRate:
                        var goldPaid = AboveTheLawSpell.GetGrantedGold(spell, MissionDataManager.Current);
                        missionParameters.Add(goldPaid);
                        break;
                    case SpellType.RemoveRoad:
                        // Only the out road count is used here.
                        AntiRoadSpell.GetCardsToDelete(spell, MissionDataManager.Current, false, out int roadsToDelete);
                        missionParameters.Add(roadsToDelete);
                        break;
                }
            }

            return missionParameters.ToArray();
        }

        /// <summary>
        /// Copies the spawned object's attributes into a new list; any spawn kind other than unit,
        /// campaign unit or building throws ArgumentOutOfRangeException.
        /// </summary>
        private static List<EntityAttributeModel> GetSpawnObjectAttributes(ICardData cardData)
        {
            List<EntityAttributeModel> attributes = new List<EntityAttributeModel>();
            switch (cardData.CardSpawnObject)
            {
                case CardSpawnObject.Unit:
                    attributes.AddRange(cardData.SpawnObjectCampData.UnitData.Attributes);
                    break;
                case CardSpawnObject.CampaignUnit:
                    attributes.AddRange(cardData.SpawnObjectUnitModel.Attributes);
                    break;
                case CardSpawnObject.Building:
                    attributes.AddRange(cardData.SpawnObjectBuildingModel.Attributes);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return attributes;
        }
    }
}
