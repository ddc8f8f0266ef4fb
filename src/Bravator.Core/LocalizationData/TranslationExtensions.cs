/*
 * Extension methods that let any string key call the static LocalizationDataManager lookups
 * directly; for example, "Continue".Translate().
 */
namespace Bravator.Core.LocalizationData
{
    public static class TranslationExtensions
    {
        public static string Translate(this string key)
        {
            return LocalizationDataManager.Translate(key);
        }

        public static string TryTranslate(this string key)
        {
            return LocalizationDataManager.TryTranslate(key);
        }
    }
}
