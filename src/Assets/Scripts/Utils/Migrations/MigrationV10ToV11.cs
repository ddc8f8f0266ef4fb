/*
 * Removes a fixed set of card codes from the campaign's available cards and records content
 * version 11. It runs only on saves at exactly version 10. The version is raised even when there
 * is no campaign.
 */
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models.ContentVersion10;
using System.Collections.Generic;
using UnityEngine;

namespace Utils.Migrations
{
    public static class MigrationV10ToV11
    {
        private const int PrevContentVersion = 10;
        private const int NewContentVersion = 11;

        private static readonly string _migrationName = $"MigrationV{PrevContentVersion}ToV{NewContentVersion}";
        
        /// <summary>
        /// Codes to remove. A HashSet keeps each lookup inside RemoveAll constant time.
        /// </summary>
        private static readonly HashSet<string> _cardsToDelete = new HashSet<string>()
        {
            "ability_MoreArchers_1",
            "ability_MoreArchers_2",
            "ability_MoreArchers_3",
            "ability_MoreArchers_4",
            "ability_MoreArchers_5",
            "ability_MoreShields_1",
            "ability_MoreShields_2",
            "ability_MoreShields_3",
            "ability_MoreShields_4",
            "ability_MoreShields_5",
            "ability_MoreSwarms_1",
            "ability_MoreSwarms_2",
            "ability_MoreSwarms_3",
            "ability_MoreSwarms_4",
            "ability_MoreSwarms_5",
        };

        public static void Migrate(LocalStorage localStorage)
        {
            var contentVersion = localStorage.GetContentVersion();
            // Needs exactly 10: a save at 9 or 12 is skipped, so a save only gets here after it
            // has been brought to 10.
            if (!contentVersion.HasValue || contentVersion != PrevContentVersion)
            {
                Debug.Log($"{_migrationName} - {nameof(Migrate)}: SKIPPED!");
                return;
            }

            if (!localStorage.TryLoad(SaveModelCode.Campaign, out CampaignSaveModelv10 campaignSaveModel))
            {
                Debug.Log($"{_migrationName} - {nameof(Migrate)}: CampaignSaveModel is empty!");
            }
            else
            {
                // For example, ["ability_MoreArchers_1", "x", "ability_MoreSwarms_5"] becomes
                // ["x"]. Every copy of a listed code is removed, and the order of the rest is
                // kept.
                campaignSaveModel.AvailableCampaignCards.RemoveAll(x => _cardsToDelete.Contains(x));
                localStorage.Save(SaveModelCode.Campaign, campaignSaveModel);
                Debug.Log($"{_migrationName} - {nameof(Migrate)}: APPLIED: CampaignSaveModel updated!");
            }

            // Raised whether or not a campaign was found.
            localStorage.SaveContentVersion(NewContentVersion);
            Debug.Log($"{_migrationName} - {nameof(Migrate)}: FINISHED!");
        }
    }
}
