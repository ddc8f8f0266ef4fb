/*
 * Turns ascension codes into "title: description" lines. Each ascension is resolved to its
 * artifact, and the artifact is described through ArtifactViewHelper.
 * GetOverallAscensionsDescription writes one line per code, in input order.
 */
using System.Text;
using Bravator.Core.Domain.Environments;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;

namespace SceneMain.Helpers
{
    public static class AscensionViewHelper
    {
        public static string GetOverallAscensionsDescription(string[] ascensionCodes)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (string ascensionCode in ascensionCodes)
            {
                AscensionModel ascensionModel = GlobalScope.GameDataManager.Ascensions.GetItem(ascensionCode);
                stringBuilder.AppendLine(GetAscensionDescription(ascensionModel));
            }

            // Unlike the artifact description, this result is not trimmed, so it ends with a
            // newline whenever any code is given; an empty array gives an empty string.
            return stringBuilder.ToString();
        }

        public static string GetAscensionDescription(AscensionModel ascensionModel)
        {
            var artifact = GlobalScope.GameDataManager.Artifacts.GetItem(ascensionModel.ArtifactCode);
            var title = LocalizationDataManager.Translate(artifact.TitleTranslation);
            var description = ArtifactViewHelper.GetArtifactDescription(artifact);
            return $"{title}: {description}";
        }
    }
}
