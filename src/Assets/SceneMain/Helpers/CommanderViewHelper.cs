/*
 * Collects a commander's format arguments from the buff named by its BuffCode. The buff's perk
 * parameters come first, when the buff names a perk, followed by the buff's settings parameters.
 * Either group may be absent, which gives a shorter or empty array.
 */
using System.Collections.Generic;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Models;

namespace SceneMain.Helpers
{
    public static class CommanderViewHelper
    {
        public static object[] GetStringFormatParameters(CommanderModel model)
        {
            var parameters = new List<object>();
            var buffModel = GameDataManager.Instance.Buffs.GetItem(model.BuffCode);
            if (!string.IsNullOrEmpty(buffModel.PerkCode))
            {
                var perkModel = GameDataManager.Instance.Perks.GetItem(buffModel.PerkCode);
                parameters.AddRange(PerkViewHelper.GetStringFormatParameters(perkModel));
            }

            if (buffModel.Settings != null)
            {
                parameters.AddRange(SettingsViewHelper.GetStringFormatParameters(buffModel.Settings));
            }

            return parameters.ToArray();
        }
    }
}
