/*
 * Turns a dictate's settings into format arguments, walking the entries in the order the settings
 * enumerate. PerkCode entries expand to the perk's parameters and BuffCode entries to the buff's
 * settings parameters. Any other value is added as a single argument. An empty or unknown code
 * adds nothing, which shifts the placeholder index of every later argument.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData.Models;

namespace SceneMain.Helpers
{
    public static class DictateViewHelper
    {
        public static object[] GetDictateStringFormatParameters(DictateModel dictateModel)
        {
            // Null or empty settings give an empty array instead of reaching the loop.
            if(dictateModel.Settings == null || dictateModel.Settings.Count<1)
                return new object[0];

            var result = new List<object>();
            foreach (var (key,value) in dictateModel.Settings)
            {
                switch (key)
                {
                    case "PerkCode":
                        if (!string.IsNullOrEmpty(value) &&
                            GlobalScope.GameDataManager.Perks.TryGetItem(value, out var perkModel))
                        {
                            result.AddRange(PerkViewHelper.GetStringFormatParameters(perkModel));
                        }
                        break;
                    case "BuffCode":
                        if (!string.IsNullOrEmpty(value) &&
                            GlobalScope.GameDataManager.Buffs.TryGetItem(value, out var buffModel))
                        {
                            // Only the buff's settings contribute here; the buff's own perk is not
                            // expanded.
                            result.AddRange(SettingsViewHelper.GetStringFormatParameters(buffModel.Settings));
                        }
                        break;
                    default:
                        // The raw setting string becomes one argument whatever its key.
                        result.Add(value);
                        break;
                }
            }

            return result.ToArray();
        }
    }
}
