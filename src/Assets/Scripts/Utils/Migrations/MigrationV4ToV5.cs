/*
 * For any stored version up to 4, converts the campaign from the v1 model to the v5 model and
 * records version 5. It reads the raw serialized text, deserializes it with YamlDotNet as v1, maps
 * it to v5 through AutoMapper's static instance and saves the result. With no campaign, only the
 * version changes.
 */
using AutoMapper;
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models.ContentVersion1;
using Bravator.Core.SaveData.Models.ContentVersion5;
using UnityEngine;
using YamlDotNet.Serialization;

namespace Utils.Migrations
{
    public static class MigrationV4ToV5
    {
        private const int NewContentVersion = 5;

        public static void Migrate(LocalStorage localStorage)
        {
            var contentVersion = localStorage.GetContentVersion();
            // Any version up to 4 qualifies, including 1 to 3. A missing version skips.
            if (!contentVersion.HasValue || contentVersion > 4)
            {
                Debug.Log($"{nameof(MigrationV4ToV5)} - {nameof(Migrate)}: SKIPPED!");
                return;
            }

            // The raw text is read so it can be parsed as the old v1 type instead of the current
            // one.
            if (!localStorage.TryGetSavedEntitySerializedString(SaveModelCode.Campaign, out var text))
            {
                Debug.Log($"{nameof(MigrationV4ToV5)} - {nameof(Migrate)}: APPLIED: CampaignSaveModel is empty!");
            }
            else
            {
                var deserializer = new Deserializer();
                var campaignSaveModelRaw = deserializer.Deserialize<CampaignSaveModelv1>(text);
                // Needs a CampaignSaveModelv1 to CampaignSaveModelv5 map registered on
                // AutoMapper's static Mapper.Instance before this call.
                var campaignSaveModel = Mapper.Instance.Map<CampaignSaveModelv1, CampaignSaveModelv5>(campaignSaveModelRaw);
                localStorage.Save(SaveModelCode.Campaign, campaignSaveModel);
                Debug.Log($"{nameof(MigrationV4ToV5)} - {nameof(Migrate)}: APPLIED: CampaignSaveModel updated!");
            }

            // Raised whether or not a campaign was converted.
            localStorage.SaveContentVersion(NewContentVersion);
        }
    }
}
