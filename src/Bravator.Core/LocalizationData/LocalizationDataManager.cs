/*
 * Keeps the game's text translations in static state. Init reads the language list through an
 * IDataLoader, loads the English table as the fallback and then selects the starting language.
 * After that, Translate and TryTranslate look a key up in the current table first and in English
 * second. Each language's table is loaded on first request and cached by code, and ResetCache
 * drops every cached table except the current and the default one. Before Init, Languages and both
 * tables are empty, so every lookup falls through to returning the key.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Bravator.Core.GameData.Interfaces;
using Bravator.Core.Utils;

namespace Bravator.Core.LocalizationData
{
    public static class LocalizationDataManager
    {
        public const string DataDirectoryName = "Localization";
        public const string DefaultLanguageCode = "en";

        /// <summary>
        /// Cache of translation tables keyed by language code, filled only by GetTranslations; a
        /// listed language that failed to load is cached as an empty table.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> _loadedTranslations =
            new Dictionary<string, Dictionary<string, string>>();

        private static IDataLoader _dataLoader;
        /// <summary>
        /// Language codes in the order the data lists them, so an index maps to the same code every
        /// time.
        /// </summary>
        private static List<string> _languageCodes = new List<string>();
        /// <summary>
        /// English table that TryTranslate and TranslateToEnglish consult when the current table
        /// lacks a key.
        /// </summary>
        private static Dictionary<string, string> _englishTranslations = new Dictionary<string, string>();

        public static bool IsLoaded { get; private set; }
        private static string _currentLanguageCode;
        public static Dictionary<string, LanguageModel> Languages { get; private set; } = new Dictionary<string, LanguageModel>();
        public static Dictionary<string, string> Translations { get; private set; } = new Dictionary<string, string>();

        public static void Init(IDataLoader dataLoader, string languageCode)
        {
            _dataLoader = dataLoader;
            _loadedTranslations.Clear();

            var data = dataLoader.LoadAll<LocalizationDataModel>(DataDirectoryName);
            var languages = data?.Languages ?? new List<LanguageModel>();
            // ToDictionary throws ArgumentException if two languages share a code, so codes in the
            // data must be unique.
            Languages = languages.ToDictionary(x => x.Code);
            _languageCodes = languages.Select(x => x.Code).ToList();
            // English is loaded before LoadLanguage so the fallback exists first; if the start
            // language is also "en", the cache hands back the same dictionary instance.
            _englishTranslations = GetTranslations(DefaultLanguageCode);

            LoadLanguage(languageCode);
            IsLoaded = true;
        }

        public static void LoadLanguage(string languageCode)
        {
            // An empty or unlisted code falls back to "en" with a warning; for example, "xx" with
            // Languages {en, de} loads the English table.
            if (string.IsNullOrEmpty(languageCode) || !Languages.ContainsKey(languageCode))
            {
                UnityConsole.LogWarning($"{nameof(LocalizationDataManager)}: unknown language '{languageCode}', {DefaultLanguageCode} is used");
                languageCode = DefaultLanguageCode;
            }

            Translations = GetTranslations(languageCode);
            _currentLanguageCode = languageCode;
        }

        /// <summary>
        /// An out-of-range index yields "en"; with codes [en, de], index 1 gives "de" and index 5
        /// gives "en".
        /// </summary>
        public static string GetLanguageCode(int index)
        {
            return index >= 0 && index < _languageCodes.Count ? _languageCodes[index] : DefaultLanguageCode;
        }

        /// <summary>
        /// An unknown code maps to the index of "en", which is -1 when "en" itself is not listed.
        /// </summary>
        public static int GetIndexByLanguageCode(string languageCode)
        {
            var index = _languageCodes.IndexOf(languageCode);
            return index >= 0 ? index : _languageCodes.IndexOf(DefaultLanguageCode);
        }

        public static string Translate(string key)
        {
            // A null or empty key comes back unchanged and logs no warning.
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }

            if (TryTranslate(key, out var text))
            {
                return text;
            }

            // A missing key is logged and the key itself is returned, so the raw key shows in
            // place of the text.
            UnityConsole.LogWarning($"{nameof(LocalizationDataManager)}: no text for key '{key}'");
            return key;
        }

        /// <summary>
        /// On false, text is null, because TryGetValue sets its out value to default on failure or
        /// the lookup is never reached for an empty key.
        /// </summary>
        public static bool TryTranslate(string key, out string text)
        {
            text = null;
            return !string.IsNullOrEmpty(key)
                   && (Translations.TryGetValue(key, out text) || _englishTranslations.TryGetValue(key, out text));
        }

        /// <summary>
        /// Same lookup as Translate, but it returns the key silently when no text is found.
        /// </summary>
        public static string TryTranslate(string key)
        {
            return TryTranslate(key, out var text) ? text : key;
        }

        /// <summary>
        /// Reads only the English table and ignores the current language; keys missing in English
        /// come back unchanged.
        /// </summary>
        public static string TranslateToEnglish(string key)
        {
            return !string.IsNullOrEmpty(key) && _englishTranslations.TryGetValue(key, out var text) ? text : key;
        }

        internal static void ResetCache()
        {
            // Keys are copied with ToList first, because removing entries while enumerating a
            // dictionary's Keys throws InvalidOperationException.
            foreach (var code in _loadedTranslations.Keys.ToList())
            {
                if (code != _currentLanguageCode && code != DefaultLanguageCode)
                {
                    _loadedTranslations.Remove(code);
                }
            }
        }

        /// <summary>
        /// Returns the cached table when present. An unlisted code gets an empty table without a
        /// load, and a null load result also becomes empty. Both cases are cached, so later calls
        /// skip the loader.
        /// </summary>
        private static Dictionary<string, string> GetTranslations(string languageCode)
        {
            if (_loadedTranslations.TryGetValue(languageCode, out var translations))
            {
                return translations;
            }

            translations = new Dictionary<string, string>();
            if (Languages.ContainsKey(languageCode))
            {
                // Loads from a subdirectory named after the code, for example "Localization"
                // combined with "de".
                var data = _dataLoader.LoadAll<TranslationsModel>(Path.Combine(DataDirectoryName, languageCode));
                translations = data?.Translations ?? translations;
            }

            _loadedTranslations[languageCode] = translations;
            return translations;
        }
    }
}
