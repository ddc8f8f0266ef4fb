/*
 * Moves saves from content version 8 to 9 by renaming two campaign reward codes in the version-6
 * campaign model; other codes are left unchanged. A missing campaign save or a save with no
 * rewards still moves the version to 9.
 */
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models.ContentVersion6;
using UnityEngine;

namespace Utils.Migrations
{
    public static class MigrationV8ToV9
    {
        private const int PrevContentVersion = 8;
        private const int NewContentVersion = 9;
        /// <summary>
        /// Built from the two constants so every log line names this step.
        /// </summary>
        private static readonly string _migrationName = $"MigrationV{PrevContentVersion}ToV{NewContentVersion}";

        public static void Migrate(LocalStorage localStorage)
        {
            if (localStorage.GetContentVersion() != PrevContentVersion)
            {
                Debug.Log($"{_migrationName} - Migrate: SKIPPED!");
                return;
            }

            if (!localStorage.TryLoad<CampaignSaveModelv6>(SaveModelCode.Campaign, out var prevCampaignSave))
            {
                Debug.Log($"{_migrationName} - Migrate: CampaignSaveModel is empty!");
            }
            else if (prevCampaignSave.Rewards?.Length > 0)
            {
                // Codes are renamed in place; the whole model is then saved once, even if no code
                // matched.
                foreach (var reward in prevCampaignSave.Rewards)
                {
                    switch (reward.RewardCode)
                    {
                        case "reward_add_spell_sample_dune":
                            reward.RewardCode = "reward_add_spell_sample";
                            break;
                        case "reward_add_tile_sample_dune":
                            reward.RewardCode = "reward_add_tile_sample";
                            break;
                    }
                }

                localStorage.Save(SaveModelCode.Campaign, prevCampaignSave);

                Debug.Log($"{_migrationName} - Migrate: CampaignSaveModel updated!");
            }
            else
            {
                // This branch is reached when Rewards is null or empty, because a null-conditional
                // Length compared with > 0 is false for null.
                Debug.Log($"{_migrationName} - Migrate: No Rewards to Update!");
            }
            
            // Runs on every branch that passes the version check.
            localStorage.SaveContentVersion(NewContentVersion);
            
            Debug.Log($"{_migrationName} - Migrate: FINISHED!");
        }
    }
}
