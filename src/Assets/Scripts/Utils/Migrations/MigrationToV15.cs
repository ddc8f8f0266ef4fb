/*
 * Gives a stored campaign a default SubFractionCode based on its FractionCode and records content
 * version 15. It runs for any stored version below 15. With no campaign, only the version is
 * raised.
 */
using System;
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models.ContentVersion10;
using UnityEngine;

namespace Utils.Migrations
{
    public static class MigrationToV15
    {
        private const int NewContentVersion = 15;

        private static readonly string _migrationName = $"MigrationToV{NewContentVersion}";

        public static void Migrate(LocalStorage localStorage)
        {
            var contentVersion = localStorage.GetContentVersion();
            if (!contentVersion.HasValue || contentVersion.Value >= NewContentVersion)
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
                // An unknown FractionCode makes GetDefaultSubFractionCode throw. Migrate then
                // exits before either save, so the version stays below 15 and this step runs again
                // on the next call.
                campaignSaveModel.SubFractionCode = GetDefaultSubFractionCode(campaignSaveModel.FractionCode);
                localStorage.Save(SaveModelCode.Campaign, campaignSaveModel);
                Debug.Log($"{_migrationName} - {nameof(Migrate)}: APPLIED: CampaignSaveModel updated! SubFractionCode set to {campaignSaveModel.SubFractionCode}");
            }
            
            localStorage.SaveContentVersion(NewContentVersion);

            Debug.Log($"{_migrationName} - {nameof(Migrate)}: FINISHED!");
        }

        /// <summary>
        /// Appends "_default" to the three listed codes, so "arabian" gives "arabian_default". Any
        /// other code, null included, throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetDefaultSubFractionCode(string fractionCode)
        {
            switch (fractionCode)
            {
                case "medieval":
                    return "medieval_default";
                case "arabian":
                    return "arabian_default";
                case "slav":
                    return "slav_default";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
