/*
 * Moves saves from content version 9 to 10 by converting the campaign save from the version-6
 * model to the version-10 model through the shared mapper. A missing campaign save is logged, and
 * the version still advances.
 */
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models.ContentVersion10;
using Bravator.Core.SaveData.Models.ContentVersion6;
using UnityEngine;

namespace Utils.Migrations
{
    public static class MigrationV9ToV10
    {
        private const int PrevContentVersion = 9;
        private const int NewContentVersion = 10;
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
            else
            {
                // The mapper does all field conversion for this pair of types; this step only
                // loads, maps and saves.
                var newCampaignSave = Mapper.Instance.Map<CampaignSaveModelv6, CampaignSaveModelv10>(prevCampaignSave);

                // Written under the same key, so from now on the campaign save is in the
                // version-10 shape.
                localStorage.Save(SaveModelCode.Campaign, newCampaignSave);

                Debug.Log($"{_migrationName} - Migrate: APPLIED: CampaignSaveModel updated!");
            }

            // Bumped whether or not a campaign save existed.
            localStorage.SaveContentVersion(NewContentVersion);

            Debug.Log($"{_migrationName} - Migrate: FINISHED!");
        }
    }
}
