/*
 * Picks the string-format arguments for a spell's description according to its spell type. Most
 * branches read a code from the spell's settings, look the model up in game data, and pass it to
 * the matching view helper (perk, artifact, settings). Settings lookups use the dictionary
 * indexer, so a required key missing for that type throws. Types with no special case fall back to
 * formatting the raw settings.
 */
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace SceneMain.Helpers
{
    public static class SpellViewHelper
    {
        public static object[] GetSpellFormatParameters(SpellModel spellModel)
        {
            object[] formatArguments;
            switch (spellModel.SpellType)
            {
                case SpellType.Buff:
                {
                    var buff = GameDataManager.Instance.Buffs.GetItem(spellModel.Settings["BuffCode"]);
                    // A buff with a perk is described only by the perk's parameters; its settings
                    // are used only when no perk is set.
                    if (!string.IsNullOrEmpty(buff.PerkCode))
                    {
                        var perk = GameDataManager.Instance.Perks.GetItem(buff.PerkCode);
                        formatArguments = PerkViewHelper.GetStringFormatParameters(perk);
                    }
                    else
                    {
                        formatArguments = SettingsViewHelper.GetStringFormatParameters(buff.Settings);
                    }
                    break;
                }
                case SpellType.BonusSpellCard:
                {
                    var perk = GameDataManager.Instance.Perks.GetItem(spellModel.Settings["PerkCode"]);
                    formatArguments = PerkViewHelper.GetStringFormatParameters(perk);
                    break;
                }
                case SpellType.PowerBonus:
                {
                    // Without a flat bonus there is nothing to format, so an empty array is
                    // returned early.
                    if(!spellModel.AddFlat.HasValue)
                        return System.Array.Empty<object>();

                    // The sign is dropped, e.g. an AddFlat of -3 is shown as 3.
                    formatArguments = new object[] { Mathf.Abs(spellModel.AddFlat.Value) };
                    break;
                }
                case SpellType.MissionArtifact:
                {
                    var artifact = GlobalScope.GameDataManager.Artifacts.GetItem(spellModel.Settings["ArtifactCode"]);
                    formatArguments = ArtifactViewHelper.GetArtifactFormatParameters(artifact);
                    break;
                }
                case SpellType.BuySpellCard:
                {
                    var circleCode = spellModel.Settings["CircleCode"];
                    var circleModel = GlobalScope.GameDataManager.Circles.GetItem(circleCode);
                    var perkTemplate = GlobalScope.GameDataManager.PerkTemplates.GetItem(circleModel.PerkTemplateCode);
                    // The whole formatted perk template description becomes the single format
                    // argument.
                    formatArguments = new object[]{PerkViewHelper.GetPerkFormattedDescription(perkTemplate)};
                    break;
                }
                case SpellType.SubstractPower:
                {
                    formatArguments = SettingsViewHelper.GetStringFormatParameters(spellModel.Settings);
                    break;
                }
                case SpellType.EnchantPower:
                    // Throws NotSupportedException when the setting does not parse as an enchant
                    // code.
                    formatArguments = SettingsViewHelper.GetSpellWithEnchantParameters(spellModel, "EnchantCode");
                    break;

                default:
                    formatArguments = SettingsViewHelper.GetStringFormatParameters(spellModel.Settings);
                    break;
            }
            return formatArguments;
        }
    }


}
