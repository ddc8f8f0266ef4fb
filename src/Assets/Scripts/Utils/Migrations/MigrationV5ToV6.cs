/*
 * For any stored version up to 5, converts the campaign from the v5 model to the v6 model and
 * records version 6. It reads the raw serialized text, deserializes it with YamlDotNet as v5, maps
 * it to v6 through AutoMapper's static instance and saves the result. With no campaign, only the
 * version changes.
 */
using AutoMapper;
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models.ContentVersion5;
using Bravator.Core.SaveData.Models.ContentVersion6;
using UnityEngine;
using YamlDotNet.Serialization;

namespace Utils.Migrations
{
    public static class MigrationV5ToV6
    {
        private const int NewContentVersion = 6;

        public static void Migrate(LocalStorage localStorage)
        {
            var contentVersion = localStorage.GetContentVersion();
            // Any version up to 5 qualifies, so a save already raised to 5 by MigrationV4ToV5
            // continues here in the same pass.
            if (!contentVersion.HasValue || contentVersion > 5)
            {
                Debug.Log($"{nameof(MigrationV5ToV6)} - {nameof(Migrate)}: SKIPPED!");
                return;
            }

            if (!localStorage.TryGetSavedEntitySerializedString(SaveModelCode.Campaign, out var text))
            {
                Debug.Log($"{nameof(MigrationV5ToV6)} - {nameof(Migrate)}: APPLIED: CampaignSaveModel is empty!");
            }
            else
            {
                var deserializer = new Deserializer();
                var campaignSaveModelRaw = deserializer.Deserialize<CampaignSaveModelv5>(text);
                // Needs a CampaignSaveModelv5 to CampaignSaveModelv6 map registered on
                // AutoMapper's static Mapper.Instance before this call.
                var campaignSaveModel = Mapper.Instance.Map<CampaignSaveModelv5, CampaignSaveModelv6>(campaignSaveModelRaw);
                localStorage.Save(SaveModelCode.Campaign, campaignSaveModel);
                Debug.Log($"{nameof(MigrationV5ToV6)} - {nameof(Migrate)}: APPLIED: CampaignSaveModel updated!");
            }

            // Raised whether or not a campaign was converted.
            localStorage.SaveContentVersion(NewContentVersion);
        }
    }
}
