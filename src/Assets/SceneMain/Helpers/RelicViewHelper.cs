/*
 * Gives a relic's translated description, or null when its translation key can't be translated.
 */
using Bravator.Core.Domain.Relics;
using Bravator.Core.LocalizationData;

namespace SceneMain.Helpers
{
    public static class RelicViewHelper
    {
        public static string GetDescription(IRelic relic)
        {
            return LocalizationDataManager.TryTranslate(relic.DescriptionTranslation, out var description)
                ? description
                : null;
        }
    }
}
