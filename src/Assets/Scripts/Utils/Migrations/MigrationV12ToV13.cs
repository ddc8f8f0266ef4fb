/*
 * At exactly version 12, deletes the stored artifact card progress and records 13. The campaign
 * save is not touched. Any other version, or no version, skips.
 */
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models;
using Bravator.Core.SaveData.Models.ContentVersion10;
using UnityEngine;

namespace Utils.Migrations
{
    public static class MigrationV12ToV13
    {
        private const int PrevContentVersion = 12;
        private const int NewContentVersion  = 13;

        private static readonly string _migrationName = $"MigrationV{PrevContentVersion}ToV{NewContentVersion}";

        public static void Migrate(LocalStorage localStorage)
        {
            var contentVersion = localStorage.GetContentVersion();
            // Needs exactly 12. Saves with no version, or at any other version, keep their
            // artifact progress.
            if (!contentVersion.HasValue || contentVersion != PrevContentVersion)
            {
                Debug.Log($"{_migrationName} - {nameof(Migrate)}: SKIPPED!");
                return;
            }

            // Clear ArtifactCardsProgressSaveModel
            localStorage.Clear(SaveModelCode.ArtifactCardsProgress);

            // Written after the clear, so a failure in Clear leaves the version at 12 and the step
            // can run again.
            localStorage.SaveContentVersion(NewContentVersion);
            
            Debug.Log($"{_migrationName} - {nameof(Migrate)}: FINISHED! {nameof(ArtifactCardsProgressSaveModel)} cleared");
        }
    }
}
