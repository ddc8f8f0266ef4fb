/*
 * Makes sure the fraction save has an unlocked "slav" entry and records content version 14. It
 * runs for any stored version below 14. If no fraction save exists, one is created with only that
 * entry.
 */
using System.Collections.Generic;
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models;
using UnityEngine;

namespace Utils.Migrations
{
    public static class MigrationToV14
    {
        private const int NewContentVersion = 14;

        private static readonly string _migrationName = $"MigrationToV{NewContentVersion}";

        public static void Migrate(LocalStorage localStorage)
        {
            var contentVersion = localStorage.GetContentVersion();
            // Runs for any version under 14, not just 13. When no version is stored, nothing
            // happens.
            if (!contentVersion.HasValue || contentVersion.Value >= NewContentVersion)
            {
                Debug.Log($"{_migrationName} - {nameof(Migrate)}: SKIPPED!");
                return;
            }

            var fractionSaveModel = localStorage.Load<FractionSaveModel>(SaveModelCode.Fraction);
            if (fractionSaveModel == null)
            {
                fractionSaveModel = new FractionSaveModel()
                {
                    Infos = new Dictionary<string, FractionInfoSaveModel>()
                    {
                        { "slav", new FractionInfoSaveModel { IsUnlocked = true } },
                    }
                };
            }
            else if (!fractionSaveModel.Infos.ContainsKey("slav"))
            {
                // An existing "slav" entry is left as it is, so a locked one stays locked. Only a
                // missing entry is added, already unlocked.
                fractionSaveModel.Infos.Add("slav", new FractionInfoSaveModel());
                fractionSaveModel.Infos["slav"].IsUnlocked = true;
            }
            
            // Saved even when nothing changed, and before the version is raised.
            localStorage.Save(SaveModelCode.Fraction, fractionSaveModel);
            localStorage.SaveContentVersion(NewContentVersion);

            Debug.Log($"{_migrationName} - {nameof(Migrate)}: FINISHED! Boreal fraction is unlocked");
        }
    }
}
