/*
 * Builds tooltips listing the unit types and counts in a wave or wave part, with a stats
 * description for each unit model. Counts are scaled by a wave multiplier and shown in green when
 * scaling changed them. GetWaveTooltip merges all parts before building tooltips, while
 * GetWavePartTooltip uses one part as is. Both resolve the multiplier through the part's or the
 * wave's own Wave.
 */
using System;
using System.Linq;
using static Core.MissionEnvironment;
using Models.GameData;
using Bravator.Core.Domain;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using Enums;
using SceneMain.Windows.ObjectInfo;

namespace SceneMain.Helpers
{
    public static class WaveTooltipHelper
    {
        public static TooltipInfo[] GetWaveTooltip(Wave wave)
        {
            // Counts for the same code in different parts are summed, e.g. 3 in one part and 2 in
            // another give one entry of 5.
            var tooltips = wave.Parts.SelectMany(x => x.BravatorCount).GroupBy(x => x.Key).ToDictionary(x => x.Key, x => x.Sum(y => y.Value));
            var waveTooltips = tooltips.Select(x => GetBravatorCodeTooltipInfo(x, wave));
            return waveTooltips.ToArray();
        }

        public static TooltipInfo[] GetWavePartTooltip(WavePart wavePart)
        {
            var waveTooltips = wavePart.BravatorCount.Select(x => GetBravatorCodeTooltipInfo(x, wavePart.Wave));
            return waveTooltips.ToArray();
        }

        private static TooltipInfo GetBravatorCodeTooltipInfo(
            System.Collections.Generic.KeyValuePair<string, int> bravatorCode,
            Wave wave)
        {
            var model = GameDataManager.Instance.Orxes.GetItem(bravatorCode.Key);
            var elementInfo = ElementInfoHelper.GetElementInfo(model, 1);
            var name = ElementInfoHelper.GetColoredStringByElement(LocalizationDataManager.Translate(model.TitleTranslation), elementInfo.Code);
            var bravatorCount = GetFinalBravatorCountInWave(wave, bravatorCode.Value);
            // The unscaled count is passed along so the colour shows only when the multiplier
            // actually changed the number.
            var coloredBravatorCount = GetColoredBravatorCount(bravatorCode.Value, bravatorCount);
            var title = $"{name}: {coloredBravatorCount}";
            var description = GetUnitDescriptionByModel(model);
            return new TooltipInfo(title, description, default, elementInfo);
        }

        private static int GetFinalBravatorCountInWave(Wave wave, int bravatorCount)
        {
            // A wave not yet spawned is previewed with the next-wave multiplier to add plus one,
            // while a spawned wave uses its own stored multiplier.
            var waveBravatorValue = WaveService.NextWaveCountMultiplierToAdd + 1;
            if (!wave.IsSpawned)
                return (int)(bravatorCount * waveBravatorValue);

            return (int)(bravatorCount * wave.WaveMultiplier);
        }

        private static string GetColoredBravatorCount(int missionBravatorCount, int finalOrxesCount)
        {
            if (finalOrxesCount == missionBravatorCount)
                return finalOrxesCount.ToString();

            return $"<color=#00FF00>{finalOrxesCount}</color>";
        }

        public static string GetUnitDescriptionByModel(BravatorModel model)
        {
            var description = new System.Text.StringBuilder();
            // The clan line is only written when the clan and its description key both exist.
            if (model.BravatorClan != null && !string.IsNullOrEmpty(model.BravatorClan.DescriptionTranslation))
            {
                description.AppendLine(LocalizationDataManager.Translate(model.BravatorClan.DescriptionTranslation));
            }
            description.AppendLine($"{LocalizationDataManager.Translate("Health")}: {GetAttributeBasicValue(model, Bravator.Core.GameData.Enums.AttributeEnum.Health)}");
            var defence = GetAttributeBasicValue(model, Bravator.Core.GameData.Enums.AttributeEnum.Defence);
            // Defence is left out when the model lacks it or it is zero or less; other stats are
            // always listed and show blank when missing.
            if(defence != null && defence > 0)
                description.AppendLine($"{LocalizationDataManager.Translate("AttributeDefenceTitle")}: {defence}");
            description.AppendLine($"{LocalizationDataManager.Translate("InfoSelectedDamage")}: {GetAttributeBasicValue(model, Bravator.Core.GameData.Enums.AttributeEnum.Damage)}");
            description.AppendLine($"{LocalizationDataManager.Translate("InfoSelectedRange")}: {GetAttributeBasicValue(model, Bravator.Core.GameData.Enums.AttributeEnum.AttackRange)}");
            description.AppendLine($"{LocalizationDataManager.Translate("InfoSelectedSpeed")}: {GetAttributeBasicValue(model, Bravator.Core.GameData.Enums.AttributeEnum.Speed)}");
            // The souls line appears only in Debug builds.
            if (Bravator.Core.Environments.ApplicationEnvironment.Type == ApplicationEnvironmentType.Debug)
                description.AppendLine($"{LocalizationDataManager.Translate("InfoSelectedSouls")}: {GetAttributeBasicValue(model, Bravator.Core.GameData.Enums.AttributeEnum.Souls)} (debug_only)");

            return description.ToString();
        }

        private static float? GetAttributeBasicValue(IEntityWithAttributesModel model, Bravator.Core.GameData.Enums.AttributeEnum attributeEnum)
        {
            // Returns null when the model has no attribute with this code.
            var value = model.Attributes.FirstOrDefault(x => x.AttributeCode == attributeEnum)?.BasicValue;

            return value;
        }
    }
}
