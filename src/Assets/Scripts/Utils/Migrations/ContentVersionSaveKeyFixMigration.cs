/*
 * Gives a save that has a campaign but no stored content version a version number, working it out
 * from which campaign model the stored campaign parses as. Models are tried newest first. A
 * campaign that fits no known model is deleted and the newest version is recorded. If a version is
 * already stored, or there is no campaign save, nothing is written.
 */
using Bravator.Core.GameData.Enums;
using Bravator.Core.Helpers;
using Bravator.Core.SaveData.Models.ContentVersion1;
using Bravator.Core.SaveData.Models.ContentVersion5;
using Bravator.Core.SaveData.Models.ContentVersion6;
using UnityEngine;

namespace Utils.Migrations
{
    public static class ContentVersionSaveKeyFixMigration
    {
        private const string OldContentVersionKey = "ContentSaveVersion";

        public static void Migrate(LocalStorage localStorage)
        {
            var contentVersion = localStorage.GetContentVersion();
            if (contentVersion.HasValue)
            {
                Debug.Log($"{nameof(ContentVersionSaveKeyFixMigration)} - {nameof(Migrate)}: SKIPPED: ContentVersion saved correctly!");
                return;
            }

            // Without a campaign save no version is written, so GetContentVersion still returns no
            // value after this call.
            if (!localStorage.HasSave(SaveModelCode.Campaign))
            {
                Debug.Log($"{nameof(ContentVersionSaveKeyFixMigration)} - {nameof(Migrate)}: SKIPPED: Campaign is empty!");
                return;
            }

            var oldContentVersionString = PlayerPrefs.GetString(OldContentVersionKey);
            Debug.Log($"{nameof(ContentVersionSaveKeyFixMigration)} - {nameof(Migrate)}: {nameof(oldContentVersionString)}={oldContentVersionString}");

            int newContentVersion;
            // Order matters: a campaign that parses as v6 is given 6 even if an older model would
            // also accept it. A v1 campaign is recorded as 4, which MigrationV4ToV5 then accepts,
            // since it runs for any version up to 4.
            if (localStorage.IsValidSaveModel<CampaignSaveModelv6>(SaveModelCode.Campaign))
            {
                newContentVersion = 6;
            }
            else if (localStorage.IsValidSaveModel<CampaignSaveModelv5>(SaveModelCode.Campaign))
            {
                newContentVersion = 5;
            }
            else if (localStorage.IsValidSaveModel<CampaignSaveModelv1>(SaveModelCode.Campaign))
            {
                newContentVersion = 4;
            }
            else
            {
                // A campaign that fits no model is dropped, so later steps see an empty campaign
                // at version 6.
                newContentVersion = 6;
                localStorage.Clear(SaveModelCode.Campaign);
                Debug.Log($"{nameof(ContentVersionSaveKeyFixMigration)} - {nameof(Migrate)}: Invalid Campaign version. Campaign cleared!");
            }

            localStorage.SaveContentVersion(newContentVersion);
            Debug.Log($"{nameof(ContentVersionSaveKeyFixMigration)} - {nameof(Migrate)}: APPLIED!");
        }
    }
}
