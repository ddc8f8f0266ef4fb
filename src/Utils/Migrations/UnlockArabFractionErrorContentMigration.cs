/*
 * Runs only when no content version is stored. If the fraction save has a medieval entry, it makes
 * sure an arabian entry exists, marks it unlocked and saves. Without the save or without a
 * medieval entry, nothing is written.
 */
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.SaveData.Models;
using UnityEngine;

namespace Utils.Migrations
{
    public static class UnlockArabFractionErrorContentMigration
    {
        public static void Migrate(LocalStorage localStorage)
        {
            // Pass for Migration new players only
            var contentVersion = localStorage.GetContentVersion();
            if (contentVersion != null)
            {
                Debug.Log($"{nameof(UnlockArabFractionErrorContentMigration)} - {nameof(Migrate)}: SKIPPED!");
                return;
            }
            
            var fractionSaveModel = localStorage.Load<FractionSaveModel>(SaveModelCode.Fraction);
            // The `is {}` pattern binds the infos only when both the model and its Infos are
            // non-null.
            if (fractionSaveModel?.Infos is {} fractionInfos && fractionInfos.ContainsKey(FractionCode.Medieval))
            {
                if (!fractionInfos.ContainsKey(FractionCode.Arabian))
                {
                    // A default info is added first so the indexer below finds the key.
                    fractionInfos.Add(FractionCode.Arabian, new FractionInfoSaveModel());
                }

                // An existing arabian entry keeps its other data and is only unlocked.
                fractionInfos[FractionCode.Arabian].IsUnlocked = true;
                localStorage.Save(SaveModelCode.Fraction, fractionSaveModel);
            }
        }
    }
}
