/*
 * Flattens a settings dictionary into string-format arguments for localized descriptions. Each
 * setting's value is added first, in dictionary enumeration order. Some keys then append extra
 * arguments straight after that value: the referenced perk's parameters, a buff's perk parameters
 * plus its own settings, a plugin's settings, a translated warrior title, or a derived zone size.
 * Buff and plugin settings are expanded by recursion, so nested codes expand the same way.
 * GetSpellWithEnchantParameters resolves a spell's enchant to its perk's parameters.
 */
using System.Collections.Generic;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace SceneMain.Helpers
{
    public static class SettingsViewHelper
    {
        public static object[] GetStringFormatParameters(Dictionary<string, string> settings)
        {
            // A null dictionary gives an empty array, which also ends recursion for buffs that
            // have no settings.
            if (settings == null)
            {
                return System.Array.Empty<object>();
            }
            var parameters = new List<object>();
            foreach (var setting in settings)
            {
                parameters.Add(setting.Value);
                switch (setting.Key)
                {
                    case "PerkCode":
                    {
                        var perk = GameDataManager.Instance.Perks.GetItem(setting.Value);
                        var perkFormatParams = PerkViewHelper.GetStringFormatParameters(perk);
                        parameters.AddRange(perkFormatParams);
                        break;
                    }
                    case "BuffToUseCode":
                    case "BuffCode":
                    {
                        var buff = GameDataManager.Instance.Buffs.GetItem(setting.Value);
                        if (!string.IsNullOrEmpty(buff.PerkCode))
                        {
                            var perk = GameDataManager.Instance.Perks.GetItem(buff.PerkCode);
                            var perkParams = PerkViewHelper.GetStringFormatParameters(perk);
                            parameters.AddRange(perkParams);
                        }
                        // Buff settings are appended whether or not the buff has a perk, so a buff
                        // can contribute both sets.
                        parameters.AddRange(GetStringFormatParameters(buff.Settings));
                        break;
                    }
                    case "PluginCode":
                    {
                        var pluginModel = GameDataManager.Instance.Plugins.GetItem(setting.Value);
                        if (pluginModel.Settings == null)
                        {
                            break;
                        }
                        parameters.AddRange(GetStringFormatParameters(pluginModel.Settings));
                        break;
                    }
                    case "CaravanUnitCode":
                    {
                        // An unknown warrior code adds nothing beyond the raw value already added,
                        // rather than throwing.
                        var getItem = GameDataManager.Instance.Warriors.TryGetItem(setting.Value, out var model);
                        if (!getItem)
                            break;
                        
                        parameters.Add(LocalizationDataManager.Translate(model.TitleTranslation));
                        break;
                    }
                    case "ZoneRange":
                    {
                        // The stored value is doubled and one is added, e.g. "2" gives 5; a
                        // non-integer value makes int.Parse throw.
                        var range = int.Parse(setting.Value) * 2 + 1;
                        parameters.Add(range.ToString());
                        break;
                    }
                }
            }
            return parameters.ToArray();
        }

        public static object[] GetSpellWithEnchantParameters(SpellModel spellModel, string settingsEnchantKey)
        {
            object[] parameters = null;
            // A missing key throws from the dictionary indexer before parsing; a value that is not
            // an EnchantCode reaches the exception below.
            if (System.Enum.TryParse(spellModel.Settings[settingsEnchantKey], out EnchantCode enchantCode))
            {
                var enchantModel = GameDataManager.Instance.Enchants.GetItem(enchantCode);
                // The enchant's settings must hold a "PerkCode" entry; only that perk's parameters
                // are returned.
                var perk = GameDataManager.Instance.Perks.GetItem(enchantModel.Settings["PerkCode"]);
                parameters = PerkViewHelper.GetStringFormatParameters(perk);
            }
            else
            {
                throw new System.NotSupportedException("Spell " + spellModel.Code + ": has not supported " + settingsEnchantKey + " key");
            }
            return parameters;
        }
    }
}
