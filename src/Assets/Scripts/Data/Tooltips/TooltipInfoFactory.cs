/*
 * Builds the tooltip entries shown for map objects, units and cards.
 * TooltipInfoFactory.GetObjectTooltip picks a tooltip class from the entity's runtime type. Each
 * class computes its TooltipInfo array once in its constructor and exposes it through Tooltips, so
 * the text reflects the entity's state when the tooltip was built. Titles and descriptions come
 * from LocalizationDataManager.Translate. Keyed tooltips are looked up through
 * GlobalScope.GameDataManager.Tooltips via GetTooltipInfo. Card tooltips start from the card
 * data's own tooltips and then append one entry for each dynamic flag set on the card instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Relics;
using Bravator.Core.Environments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using Enums;
using SceneMain.Helpers;
using SceneMain.Windows.ObjectInfo;

namespace SceneMain.TooltipInfos
{
    /// <summary>
    /// Tooltip set for a card instance: the card data's tooltips followed by extra entries for the
    /// state flags of this particular card.
    /// </summary>
    public class CardObjectTooltip : IObjectTooltip
    {
        public TooltipInfo[] Tooltips { get; }

        public CardObjectTooltip(ICard card)
        {
            Tooltips = GetCardFeatureTooltips(card);
        }

        /// <summary>
        /// Card data tooltips always come first, then flag tooltips in the order checked below.
        /// Most flags are skipped when the card data already lists the same code, so a code appears
        /// once. For example, a favourite card whose data Tooltips contain
        /// "tooltips_dynamic_favourite" gets that entry only from the data.
        /// </summary>
        private static TooltipInfo[] GetCardFeatureTooltips(ICard card)
        {
            List<TooltipInfo> result = new List<TooltipInfo>();
            TooltipInfo[] cardDataTooltips = TooltipInfoFactory.GetCardDataTooltip(card.CardData).Tooltips;
            result.AddRange(cardDataTooltips);

            if (card.IsFavourite && !CardModelContainsTooltip(card, "tooltips_dynamic_favourite"))
            {
                TooltipInfo favouriteTooltip = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_favourite");
                result.Add(favouriteTooltip);
            }

            if (card.IsLoop && !CardModelContainsTooltip(card, "tooltips_dynamic_loop"))
            {
                TooltipInfo loopTooltip = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_loop");
                result.Add(loopTooltip);
            }

            if (card.IsStatic && !CardModelContainsTooltip(card, "tooltips_dynamic_static"))
            {
                TooltipInfo staticTooltip = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_static");
                result.Add(staticTooltip);
            }

            if (card.IsDeathGrow && !CardModelContainsTooltip(card, "tooltips_dynamic_deathgrow"))
            {
                TooltipInfo deathGrowTooltip = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_deathgrow");
                result.Add(deathGrowTooltip);
            }

            if (card.IsGoldScale && !CardModelContainsTooltip(card, "tooltips_dynamic_goldscale"))
            {
                TooltipInfo tooltip = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_goldscale");
                result.Add(tooltip);
            }

            if (card.IsGoldMultiplier && !CardModelContainsTooltip(card, "tooltips_dynamic_gold_multiplier"))
            {
                TooltipInfo tooltip = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_gold_multiplier");
                result.Add(tooltip);
            }

            if (card.FreeMove && !CardModelContainsTooltip(card, "tooltips_dynamic_free_move"))
            {
                TooltipInfo tooltip = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_free_move");
                result.Add(tooltip);
            }

            // Unlike the flags above, the ethereal and remember-use-count entries are added
            // without checking the card data's list.
            if (card.IsEthereal)
            {
                TooltipInfo tooltip = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_ethereal");
                result.Add(tooltip);
            }
            if (card.RememberUseCountDuringCampaign)
            {
                TooltipInfo tooltip = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_RememberUseCountDuringCampaign");
                result.Add(tooltip);
            }

            // The universal tooltip applies only to playable cards, and only while their
            // random-in-hand card model is active.
            if (card is IPlayableCard playableCard &&
                playableCard.IsRandomInHandCardModelForUniversalCardActive &&
                !CardModelContainsTooltip(card, "tooltips_dynamic_universal"))
            {
                TooltipInfo tooltip = TooltipInfoFactory.GetTooltipInfo("tooltips_dynamic_universal");
                result.Add(tooltip);
            }

            return result.ToArray();
        }

        /// <summary>
        /// A null tooltip list counts as not containing the code, so the dynamic tooltip is added.
        /// Otherwise the code must match an entry exactly.
        /// </summary>
        private static bool CardModelContainsTooltip(ICard card, string tooltipCode)
        {
            return card.CardData.Tooltips != null && card.CardData.Tooltips.Contains(tooltipCode);
        }
    }

    /// <summary>
    /// Single tooltip for a castle, with a coloured title and the element info supplied by the base
    /// class.
    /// </summary>
    public class CastleObjectTooltip : BaseObjectTooltip
    {
        public override TooltipInfo[] Tooltips { get; }

        public CastleObjectTooltip(Castle castle) : base(castle)
        {
            Tooltips = new[] {
                new TooltipInfo(GetColoredTitle(castle.Title), GetDescription(castle), elementInfo: ElementInfo)
            };
        }

        /// <summary>
        /// Health is always listed. Damage and range are read from the first tower only. When the
        /// castle has no towers, FirstOrDefault yields null and those two lines are left out.
        /// </summary>
        private static string GetDescription(Castle castle)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(
                $"{LocalizationDataManager.Translate("Health")}: {AttributeInfoHelper.GetInfoAttributeFormattedText<int>(castle, AttributeEnum.Health)}");

            Tower tower = castle.Towers.FirstOrDefault();
            if (tower != null)
            {
                sb.AppendLine( $"{LocalizationDataManager.Translate("InfoSelectedDamage")}: {AttributeInfoHelper.GetInfoAttributeFormattedText<int>(tower, AttributeEnum.DamageValue)}");
                sb.AppendLine( $"{LocalizationDataManager.Translate("InfoSelectedRange")}: {AttributeInfoHelper.GetInfoAttributeFormattedText<float>(tower, AttributeEnum.Range)}");
            }
            
            return sb.ToString();
        }
    }

    public class CirclePlatformObjectTooltip : BaseObjectTooltip
    {
        public override TooltipInfo[] Tooltips { get; }

        public CirclePlatformObjectTooltip(CirclePlatform circlePlatform) : base(circlePlatform)
        {
            // Both branches yield a key that is translated below. An empty platform uses a fixed
            // key, and a created one uses its TitleTranslation.
            string title = circlePlatform.CircleCreated ? circlePlatform.TitleTranslation : "CirclePlatformEmptyTitle";
            // A created circle's description comes from CircleViewHelper as is. The empty-platform
            // text is translated here.
            string description = circlePlatform.CircleCreated
                ? CircleViewHelper.GetDescription(circlePlatform)
                : LocalizationDataManager.Translate("CirclePlatformEmptyDescription");

            Tooltips = new[] {
                new TooltipInfo(LocalizationDataManager.Translate(title), description)
            };
        }
    }

    public class RoadObjectTooltip : BaseObjectTooltip
    {
        public override TooltipInfo[] Tooltips { get; }

        public RoadObjectTooltip(Road road) : base(road)
        {
            Tooltips = new[] {
                new TooltipInfo(LocalizationDataManager.Translate("Road"), GetDescription(road))
            };
        }

        private static string GetDescription(Road road)
        {
            // Shows current over maximum health, e.g. a road at 40 of 100 health gives "Health:
            // 40/100". This label is not passed through Translate, unlike the title.
            return string.Format("Health: {0}/{1}", road.GetAttributeCurrentValue<int>(AttributeEnum.Health), road.GetAttributeValue<int>(AttributeEnum.Health));
        }
    }

    public static class TooltipInfoFactory
    {
        /// <summary>
        /// Cases are tried top to bottom and the first matching pattern wins. A type that would
        /// also match a later case must therefore stay above it, as Tower and Vault sit above
        /// Building. Entities of any unlisted type get null, which callers must handle.
        /// </summary>
        public static IObjectTooltip GetObjectTooltip(IEntity entity)
        {
            switch (entity)
            {
                case IUnit unit:
                    return new UnitObjectTooltip(unit);

                case Bravator.Core.Domain.Buildings.TowerBuilding.Tower tower:
                    return new BuildingObjectTooltip(tower, tower.BuildingModel);

                case Vault vault:
                    return new VaultObjectTooltip(vault, vault.BuildingModel);

                case Building building:
                    return new BuildingObjectTooltip(building, building.BuildingModel);

                case BuildingCastle castle:
                    return new BuildingObjectTooltip(castle, castle.BuildingModel);

                case MonstersLairBuilding monstersLair:
                    return new BuildingObjectTooltip(monstersLair, monstersLair.BuildingModel);

                case TreasureBuilding treasure:
                    return new BuildingObjectTooltip(treasure, treasure.BuildingModel);
                
                case RelicBuilding relicBuilding:
                    return new BuildingObjectTooltip(relicBuilding, relicBuilding.BuildingModel);

                case Castle castle:
                    return new CastleObjectTooltip(castle);

                case Camp camp:
                    return new CampObjectTooltip(camp);

                case IllusionaryCamp illusionaryCamp:
                    return new CampObjectTooltip(illusionaryCamp);

                case Road road:
                    return new RoadObjectTooltip(road);

                case ICard card:
                    return new CardObjectTooltip(card);
                
                case Village village:
                    return new VillageObjectTooltip(village);
                
                case CirclePlatform circlePlatform:
                    return new CirclePlatformObjectTooltip(circlePlatform);

                default:
                    return null;
            }
        }

        public static IObjectTooltip GetCardDataTooltip(ICardData cardData)
        {
            return new CardDataObjectTooltip(cardData);
        }
        
        /// <summary>
        /// Fetches the tooltip model for the code and translates its title and description keys
        /// into a plain TooltipInfo with no element info.
        /// </summary>
        public static TooltipInfo GetTooltipInfo(string tooltipCode)
        {
            TooltipsModel tooltip = GlobalScope.GameDataManager.Tooltips.GetItem(tooltipCode);

            string title = LocalizationDataManager.Translate(tooltip.TitleTranslation);
            string description = LocalizationDataManager.Translate(tooltip.DescriptionTranslation);

            return new TooltipInfo(title, description);
        }
    }

    /// <summary>
    /// Single tooltip for a unit, with the translated unit title coloured by the base class and the
    /// element info attached.
    /// </summary>
    public class UnitObjectTooltip : BaseObjectTooltip
    {
        public override TooltipInfo[] Tooltips { get; }

        public UnitObjectTooltip(IUnit unit) : base(unit)
        {
            Tooltips = new[] {
                new TooltipInfo(GetColoredTitle(LocalizationDataManager.Translate(unit.Data.TitleTranslation)), GetDescription(unit), elementInfo: ElementInfo)
            };
        }

        /// <summary>
        /// Health is always shown as current / max, e.g. "30 / 50". Defence, AOE defence, attack
        /// speed and range appear only when not at their default value. Damage, attack speed and
        /// range require the unit to be an IDamager. Move speed is always shown.
        /// </summary>
        private static string GetDescription(IUnit unit)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine($"{LocalizationDataManager.Translate("Health")}: {unit.CurrentHealth} / {unit.Health}");

            if (!unit.IsValueDefault(AttributeEnum.Defence))
            {
                stringBuilder.AppendLine($"{LocalizationDataManager.Translate("AttributeDefenceTitle")}: {unit.Defence}");
            }

            if (!unit.IsValueDefault(AttributeEnum.AoeDefence))
            {
                stringBuilder.AppendLine($"{LocalizationDataManager.Translate("AttributeAoeDefenceTitle")}: {unit.AoeDefence}");
            }

            if (unit is IDamager damager)
            {
                stringBuilder.AppendLine($"{LocalizationDataManager.Translate("InfoSelectedDamage")}: {damager.DamageValue}");

                if (!unit.IsValueDefault(AttributeEnum.AttackSpeed))
                {
                    stringBuilder.AppendLine($"{LocalizationDataManager.Translate("InfoSelectedAttackSpeed")}: {unit.GetAttributeValue<float>(AttributeEnum.AttackSpeed)}");
                }
                if (!unit.IsValueDefault(AttributeEnum.Range))
                {
                    stringBuilder.AppendLine($"{LocalizationDataManager.Translate("InfoSelectedRange")}: {unit.GetAttributeValue<float>(AttributeEnum.Range)}");
                }
            }

            stringBuilder.AppendLine($"{LocalizationDataManager.Translate("InfoSelectedSpeed")}: {unit.GetAttributeValue<float>(AttributeEnum.MoveSpeed)}");

            // Only in the single-player debug environment: souls for non-player units, and the
            // perk codes for every unit, each marked debug_only.
            if (ApplicationEnvironment.Type == ApplicationEnvironmentType.SinglePlayerDebug)
            {
                if (!unit.IsOnPlayerSide)
                {
                    stringBuilder.AppendLine($"{LocalizationDataManager.Translate("InfoSelectedSouls")}: {unit.GetAttributeValue<int>(AttributeEnum.Souls)} (debug_only)");
                }

                stringBuilder.AppendLine("Perks: " + string.Join(", ", unit.Perks.Select(x => x.Code)) + " (debug_only)");
            }

            return stringBuilder.ToString();
        }
    }

    public sealed class VaultObjectTooltip : BaseObjectTooltip
    {
        public override TooltipInfo[] Tooltips { get; }

        /// <summary>
        /// Two tooltips while the quest line still has uncompleted quests, otherwise only the
        /// building tooltip.
        /// </summary>
        public VaultObjectTooltip(Vault vault, IVaultModel buildingModel) : base(vault)
        {
            IQuestLine questLine = vault.QuestLine;
            var questLineAvailable = !questLine.AllQuestsCompleted;
            Tooltips = new TooltipInfo[questLineAvailable ? 2 : 1];
            string description = string.Empty;
            // With perks, the description is the next area-effect perk, or the quest line's own
            // perk once all quests are finished. If neither exists it stays empty. Without perks,
            // the building's translated description is used.
            if (questLine.HasPerks)
            {
                var nextAreaPerk = questLine.GetNextAreaEffectPerk();
                if (nextAreaPerk != null)
                {
                    description = PerkViewHelper.GetPerkFormattedDescription(nextAreaPerk);
                }
                else if (questLine.AllQuestsFinished && questLine.Perk != null)
                {
                    description = PerkViewHelper.GetPerkFormattedDescription(questLine.Perk);
                }
            }
            else
            {
                description = LocalizationDataManager.Translate(buildingModel.DescriptionTranslation);
            }

            Tooltips[0] = new TooltipInfo(
                LocalizationDataManager.Translate(buildingModel.TitleTranslation),
                description);

            if (questLineAvailable)
            {
                string questMessage = LocalizationDataManager.Translate(questLine.DescriptionTranslation);
                // {0} gets the required count, or the first difficulty step when that is null. {1}
                // gets the current count (0 when null) wrapped in a green colour tag. Example:
                // required null, DifficultySteps[0] = 5, current 2 gives {0} = 5 and {1} =
                // "<color=#00ff00>2</color>".
                string questDescription = string.Format(questMessage, questLine.QuestRequiredCount ?? questLine.DifficultySteps[0], string.Format("<color=#00ff00>{0}</color>", questLine.QuestCurrentCount ?? 0));
                string questTitle = LocalizationDataManager.Translate(questLine.TitleTranslation);
                Tooltips[1] = new TooltipInfo(questTitle, questDescription);
            }
        }
    }

    public class VillageObjectTooltip : IObjectTooltip
    {
        public TooltipInfo[] Tooltips { get; }

        public VillageObjectTooltip(Village village)
        {
            IQuestLine questLine = village.QuestLine;
            // Unlike the vault, the quest tooltip is also hidden when the quest keeper state is
            // Ignored.
            var questLineAvailable = !questLine.AllQuestsCompleted && questLine.State != QuestKeeperState.Ignored;
            Tooltips = new TooltipInfo[questLineAvailable ? 2 : 1];

            // The village title is used as is, while the description is translated.
            Tooltips[0] = new TooltipInfo(
                village.Title,
                GetTooltipInfo(village),
        elementInfo: ElementInfoHelper.GetElementInfo(village.Element));
            if (questLineAvailable)
            {
                string questMessage = LocalizationDataManager.Translate(questLine.DescriptionTranslation);
                string questDescription = string.Format(questMessage, questLine.QuestRequiredCount ?? questLine.DifficultySteps[0], string.Format("<color=#00ff00>{0}</color>", questLine.QuestCurrentCount ?? 0));
                string questTitle = LocalizationDataManager.Translate(questLine.TitleTranslation);
                Tooltips[1] = new TooltipInfo(questTitle, questDescription);
            }
        }

        private string GetTooltipInfo(Village village)
        {
            return LocalizationDataManager.Translate(village.DescriptionTranslation);
        }
    }
}
