/*
 * Builds the text shown for an artifact and the argument array that fills its translated
 * description template. GetArtifactDescription uses one description source in priority order: the
 * literal Description, then the translation key formatted with GetArtifactFormatParameters, then
 * the first mission perk's formatted description. It then appends any formatted empowered
 * elements. GetArtifactFormatParameters joins argument groups in a fixed order: mission perks, the
 * perks behind mission perk buffs, the settings, and a spell named in the settings.
 */
using System.Collections.Generic;
using System.Text;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Windows.ObjectInfo;

namespace SceneMain.Helpers
{
    public static class ArtifactViewHelper
    {
        public static string GetArtifactDescription(ArtifactModel artifactModel)
        {
            StringBuilder descriptionStringBuilder = new StringBuilder();
            // Only the first non-empty source is used, so a literal Description wins even when a
            // translation key is also set.
            if (!string.IsNullOrEmpty(artifactModel.Description))
            {
                descriptionStringBuilder.AppendLine(artifactModel.Description);
            }
            else if (!string.IsNullOrEmpty(artifactModel.DescriptionTranslation))
            {
                var descriptionTranslation = LocalizationDataManager.Translate(artifactModel.DescriptionTranslation);
                // A placeholder's index counts across all groups that GetArtifactFormatParameters
                // joins, so it depends on how many values each earlier group contributed.
                descriptionTranslation = string.Format(descriptionTranslation, GetArtifactFormatParameters(artifactModel));
                descriptionStringBuilder.AppendLine(descriptionTranslation);
            }
            else if (!artifactModel.MissionPerks.IsNullOrEmpty())
            {
                // Only the first mission perk describes the artifact; any further perks are not
                // shown here.
                var missionPerkCode = artifactModel.MissionPerks[0];
                var missionPerk = GameDataManager.Instance.Perks.GetItem(missionPerkCode);
                descriptionStringBuilder.AppendLine(PerkViewHelper.GetPerkFormattedDescription(missionPerk));
            }

            if (ElementInfoHelper.TryGetFormattedElementsToEmpower(artifactModel.ElementsToEmpower,
                    out string formattedElementsToEmpower))
            {
                descriptionStringBuilder.AppendLine(formattedElementsToEmpower);
            }

            // TrimEnd drops the newline left by the last AppendLine, and an artifact with no parts
            // gives an empty string.
            return descriptionStringBuilder.ToString().TrimEnd();
        }

        public static object[] GetArtifactFormatParameters(ArtifactModel artifactModel)
        {
            var parameters = new List<object>();
            if (artifactModel.MissionPerks != null)
            {
                parameters.AddRange(PerkViewHelper.GetStringFormatParameters(artifactModel.MissionPerks));
            }

            if (artifactModel.MissionPerkBuffs != null)
            {
                var perkCodes = new List<string>();
                foreach (var briefBuffCode in artifactModel.MissionPerkBuffs)
                {
                    // Each buff code is resolved to its buff model and only its PerkCode is kept,
                    // so these perks are formatted the same way as direct mission perks.
                    var briefBuffModel = GlobalScope.GameDataManager.Buffs.GetItem(briefBuffCode);
                    perkCodes.Add(briefBuffModel.PerkCode);
                }

                parameters.AddRange(PerkViewHelper.GetStringFormatParameters(perkCodes.ToArray()));
            }

            if (artifactModel.Settings != null)
            {
                parameters.AddRange(SettingsViewHelper.GetStringFormatParameters(artifactModel.Settings));

                // The spell's parameters are appended after all parameters produced from the
                // settings themselves.
                if (artifactModel.Settings.TryGetValue("SpellCode", out string spellCode))
                {
                    SpellModel spellModel = GameDataManager.Instance.Spells.GetItem(spellCode);
                    parameters.AddRange(SpellViewHelper.GetSpellFormatParameters(spellModel));
                }
            }

            return parameters.ToArray();
        }
    }
}
