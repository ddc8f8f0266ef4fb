/*
 * Builds the info panel data for a building: the base gets the building and its shop products,
 * then the constructor resolves a translated title, a description taken from one of three sources,
 * and extra stat rows. Description format parameters come from the public static
 * GetBuildingStringFormatParameters, which reads the settings of the first perk, buff or plugin it
 * finds on the building model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Core;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.BorealProducts;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.GameData.Models.DescriptionBuilders.Helpers;
using Bravator.Core.LocalizationData;
using SceneMain.Helpers;
using UnityEngine;

namespace SceneMain.ObjectInfos
{
    public class BuildingObjectInfo : BaseObjectInfo
    {
        /// <summary>
        /// Localization key for the label of the silver-per-unload stat row.
        /// </summary>
        private const string SilverOnCaravanUnloadKey = "SilverOnCaravanUnload";

        public override string Title { get; }

        public override string Description { get; }

        public override Tuple<string, string>[] OtherStats { get; }


        /// <summary>
        /// Shop products are computed before the body runs because they feed the base constructor;
        /// the value is null when the building has no shop.
        /// </summary>
        public BuildingObjectInfo(ITileBuilding building) : base(building, productInfos: GetShopProductInfos(building))
        {
            Title = LocalizationDataManager.Translate(building.BuildingModel.TitleTranslation);
            // A non-empty literal description is used verbatim and gets no holiday power line.
            if (!string.IsNullOrEmpty(building.BuildingModel.Description))
            {
                Description = building.BuildingModel.Description;
            }
            else if (LocalizationDataManager.TryTranslate(building.BuildingModel.DescriptionTranslation, out var descriptionFormat))
            {
                var sb = new StringBuilder();
                try
                {
                    // A template with more placeholders than parameters, such as {0} and {1} with
                    // only one parameter, throws FormatException, which is caught below.
                    sb.AppendLine(string.Format(descriptionFormat, GetBuildingStringFormatParameters(building.BuildingModel)));
                }
                catch (FormatException)
                {
                    // On a bad template the error is logged and the unformatted text is used
                    // instead, so the panel still shows a description.
                    UnityEngine.Debug.LogError($"GetDescription: Building {building.BuildingModel.GetBuildingCodeString()} description '{descriptionFormat}' has invalid format parameters count!");
                    sb.AppendLine(descriptionFormat);
                }

                // Holiday power, when there is one, is appended as its own line after the main
                // text.
                if (BuildingViewHelper.TryGetHolidayPower(building.BuildingModel, out var holidayPower))
                {
                    sb.AppendLine(holidayPower);
                }
                Description = sb.ToString();
            }
            else
            {
                // With neither a literal nor a translated description, the text is just the
                // holiday power line, or an empty string when there is none.
                if (!BuildingViewHelper.TryGetHolidayPower(building.BuildingModel, out var holidayPower))
                {
                    holidayPower = string.Empty;
                }
                Description = holidayPower;
            }

            OtherStats = GetOtherStats(building);
        }



        /// <summary>
        /// Rows come out in a fixed order, silver first and runes second; a building with neither
        /// gets an empty array, not null.
        /// </summary>
        private static Tuple<string, string>[] GetOtherStats(ITileBuilding tileBuilding)
        {
            var list = new List<Tuple<string, string>>();
            if (tileBuilding is Building building)
            {
                var unloadAmountValue = building.SilverOnUnloadAmount;
                if (unloadAmountValue.HasValue)
                {
                    // Only a present amount adds a row; an amount of zero still shows as "0".
                    list.Add(new Tuple<string, string>(
                        LocalizationDataManager.Translate(SilverOnCaravanUnloadKey),
                        unloadAmountValue.ToString()));
                }
            }

            // The rune row shows used slots over total slots, so 2 rune perks in 3 slots gives
            // "2/3"; a building with no slots gets no row.
            if (tileBuilding is IEntityWithRunes entityWithRunes && entityWithRunes.RuneSlotCount > 0)
            {
                var runesText =
                    $"{entityWithRunes.RunePerks.Count}/{entityWithRunes.RuneSlotCount}";
                list.Add(new Tuple<string, string>(
                    LocalizationDataManager.Translate("InfoSelectedRuneSlots"),
                    runesText));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Picks one source in priority order: area effect perk, area effect buff, the first entry
        /// in Perks, then the only plugin. Later perks are ignored, and a model with two plugins or
        /// an unknown plugin falls through to an empty array.
        /// </summary>
        public static object[] GetBuildingStringFormatParameters(IBuildingModel buildingModel)
        {
            object[] formatParameters;
            if (!string.IsNullOrEmpty(buildingModel.AreaEffectPerkCode))
            {
                var perk = GameDataManager.Instance.Perks.GetItem(buildingModel.AreaEffectPerkCode);
                formatParameters = PerkViewHelper.GetStringFormatParameters(perk);
            }
            else if (!string.IsNullOrEmpty(buildingModel.AreaEffectBuffCode))
            {
                var buff = GameDataManager.Instance.Buffs.GetItem(buildingModel.AreaEffectBuffCode);
                formatParameters = SettingsViewHelper.GetStringFormatParameters(buff.Settings);
            }
            else if (buildingModel.Perks != null && buildingModel.Perks.Count > 0)
            {
                var perk = GameDataManager.Instance.Perks.GetItem(buildingModel.Perks[0]);
                formatParameters = PerkViewHelper.GetStringFormatParameters(perk);
            }
            else if (buildingModel.Plugins?.Count == 1 &&
                     GameDataManager.Instance.Plugins.TryGetItem(buildingModel.Plugins[0], out var plugin))
            {
                formatParameters = SettingsViewHelper.GetStringFormatParameters(plugin.Settings);
            }
            else
            {
                formatParameters = Array.Empty<object>();
            }

            return formatParameters;
        }

        /// <summary>
        /// Looks up the shop by building id and wraps only polish, weapon and heal potion products,
        /// skipping others. A shop holding none of these gives an empty list, while a building with
        /// no shop gives null.
        /// </summary>
        private static List<IBorealProductInfo> GetShopProductInfos(IBuilding building)
        {
            if (!Core.MissionEnvironment.BorealShopService.Shops.TryGetValue(building.Id, out var shop))
            {
                return null;
            }

            var products = new List<IBorealProductInfo>();
            foreach (var productCell in shop.ProductCells)
            {
                var product = productCell.Product;
                if (product is IBorealPolishProduct borealPolishProduct)
                {
                    products.Add(new PolishProductInfo(borealPolishProduct, productCell));
                }
                else if (product is IBorealWeaponProduct borealWeaponProduct)
                {
                    products.Add(new WeaponProductInfo(borealWeaponProduct, productCell));
                }
                else if (product is IBorealHealPotionProduct borealHealPotionProduct)
                {
                    products.Add(new PotionProductInfo(borealHealPotionProduct, productCell));
                }
            }

            return products;
        }
    }
}
