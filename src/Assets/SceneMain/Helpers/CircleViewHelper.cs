/*
 * Builds a ring platform's tooltip. It starts with a status line. An inactive ring then gets a
 * line saying how many relics are missing or destroyed, and an active ring gets its translated
 * effect multiplier. The perk description comes last: the live CirclePerk when active, otherwise
 * the PerkTemplateModel. The status and relic lines are fixed English constants, while the
 * multiplier line is translated.
 */
using System.Text;
using Bravator.Core.Domain;
using Bravator.Core.LocalizationData;

namespace SceneMain.Helpers
{
    public static class CircleViewHelper
    {
        private const string Active = "active";
        private const string Inactive = "inactive";
        
        /// <summary>
        /// {0} receives the Active or Inactive word above.
        /// </summary>
        private const string IsActiveDescription = "Ring effect is {0}.";
        /// <summary>
        /// Used when every slot holds a relic but not all are active; {0} is slots minus active
        /// relics and {1} is the slot count.
        /// </summary>
        private const string DestroyedDescription =
            "There are {0} out of {1} relics are destroyed. Restore all relics to activate effect.";
        /// <summary>
        /// Used while some slots are empty; {0} is slots minus installed relics and {1} is the slot
        /// count.
        /// </summary>
        private const string InactiveDescription =
            "There are {0} out of {1} relics left to activate effect.";
        
        public static string GetDescription(CirclePlatform circlePlatform)
        {
            StringBuilder stringBuilder = new StringBuilder();
            bool isActive = circlePlatform.IsActive;
            
            string activeStatus = isActive ? Active : Inactive;
            string isActiveDescription = string.Format(IsActiveDescription, activeStatus);
            stringBuilder.AppendLine(isActiveDescription);
            
            if (!isActive)
            {
                stringBuilder.AppendLine(GetActiveStatusDescription(circlePlatform));
            }
            else
            {
                string effect = LocalizationDataManager.Translate("CircleEffectMultiplier");
                effect = string.Format(effect, circlePlatform.GetCirclePerkMultiplier());
                stringBuilder.AppendLine(effect);
            }

            string descriptionByActive = isActive
                ? PerkViewHelper.GetPerkFormattedDescription(circlePlatform.CirclePerk)
                : PerkViewHelper.GetPerkFormattedDescription(circlePlatform.PerkTemplateModel);
            
            // Append rather than AppendLine, so the text ends with the perk description and no
            // trailing newline.
            stringBuilder.Append(descriptionByActive);
            return stringBuilder.ToString();
        }

        private static string GetActiveStatusDescription(CirclePlatform circlePlatform)
        {
            string description;
            // Example with 4 slots: all installed and 3 active gives "There are 1 out of 4 relics
            // are destroyed..."; 2 installed gives "There are 2 out of 4 relics left...".
            if (circlePlatform.AllRelicsInstalled)
            {
                object[] destroyedParameters = { circlePlatform.RelicSlots.Length - circlePlatform.ActiveRelicsCount, circlePlatform.RelicSlots.Length };
                description = string.Format(DestroyedDescription, destroyedParameters);
            }
            else
            {
                object[] inactiveParameters = { circlePlatform.RelicSlots.Length - circlePlatform.InstalledRelicsCount, circlePlatform.RelicSlots.Length };
                description = string.Format(InactiveDescription, inactiveParameters);
            }

            return description;
        }
    }
}
