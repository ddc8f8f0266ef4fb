/*
 * Builds translated perk descriptions by formatting the translated description text with one
 * argument per attribute upgrade: its flat bonus, else its percent bonus, else its replacement
 * enum. Several perks can instead be merged, with upgrades of the same attribute added into one
 * argument. When the text and the argument count don't match, the error is logged and the
 * translated text is returned unformatted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using UnityEngine;

namespace SceneMain.Helpers
{
    public static class PerkViewHelper
    {
        public static PerkModel GetPerkModelFromBuff(BuffModel buffModel)
        {
            return GameDataManager.Instance.Perks.GetItem(buffModel.PerkCode);
        }

        public static string GetPerkFormattedDescription(PerkModel perk)
        {
            return Format(perk.DescriptionTranslation, GetStringFormatParameters(perk));
        }

        public static string GetPerkFormattedDescription(Perk perk)
        {
            return Format(perk.DescriptionTranslation, GetStringFormatParameters(perk));
        }

        public static string GetPerksFormattedDescriptionWithUnitedUpgrades(IEnumerable<Perk> perks)
        {
            var perkList = perks.ToList();
            // An empty sequence gives an empty string; otherwise the first perk's description is
            // the template for the merged values of all of them.
            return perkList.Count == 0
                ? string.Empty
                : Format(perkList[0].DescriptionTranslation, GetStringFormatParameters(perkList));
        }

        public static object[] GetStringFormatParameters(PerkModel perk)
        {
            return GetParameters(perk.Upgrades);
        }

        public static object[] GetStringFormatParameters(Perk perk)
        {
            return GetParameters(perk.Model.Upgrades);
        }

        public static object[] GetStringFormatParameters(IEnumerable<Perk> perks)
        {
            // The two lists run in parallel: unitedValues[i] is the sum for attributes[i], in
            // order of first appearance. For example, one perk with (Damage flat 2) and another
            // with (Damage flat 3, Armor percent 10) give the arguments {5, 10}.
            var unitedValues = new List<float>();
            var attributes = new List<AttributeEnum>();

            foreach (var perk in perks)
            {
                foreach (var upgrade in perk.Model.Upgrades ?? Array.Empty<AttributeUpgradeModel>())
                {
                    var index = attributes.IndexOf(upgrade.AttributeCode);
                    // Unlike GetParameters, an upgrade with neither value counts as 0 here instead
                    // of passing its ReplaceEnum.
                    var value = upgrade.AddFlat ?? upgrade.AddPercent ?? 0f;

                    if (index < 0)
                    {
                        attributes.Add(upgrade.AttributeCode);
                        unitedValues.Add(value);
                    }
                    else
                    {
                        unitedValues[index] += value;
                    }
                }
            }

            return unitedValues.Cast<object>().ToArray();
        }

        public static object[] GetStringFormatParameters(IEnumerable<string> perkCodes)
        {
            // Each code's arguments are appended in sequence, so the second perk's first value
            // comes right after the first perk's last.
            return perkCodes
                .SelectMany(code => GetStringFormatParameters(GameDataManager.Instance.Perks.GetItem(code)))
                .ToArray();
        }

        private static object[] GetParameters(AttributeUpgradeModel[] upgrades)
        {
            if (upgrades == null)
            {
                return Array.Empty<object>();
            }

            // The arguments follow the upgrade array's order, so placeholder {n} takes upgrade n.
            return upgrades
                .Select(upgrade => upgrade.AddFlat ?? upgrade.AddPercent ?? (object)upgrade.ReplaceEnum)
                .ToArray();
        }

        private static string Format(string descriptionTranslation, object[] parameters)
        {
            var description = LocalizationDataManager.Translate(descriptionTranslation);

            try
            {
                // Only a FormatException is caught, for example a {2} placeholder with only two
                // arguments.
                return string.Format(description, parameters);
            }
            catch (FormatException)
            {
                Debug.LogError($"{nameof(PerkViewHelper)}: description '{descriptionTranslation}' has invalid format parameters count!");
                return description;
            }
        }
    }
}
