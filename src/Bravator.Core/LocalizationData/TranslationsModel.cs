/*
 * Data model for one language's key-to-text translation table, as loaded per language.
 */
using System.Collections.Generic;

namespace Bravator.Core.LocalizationData
{
    public class TranslationsModel
    {
        public Dictionary<string, string> Translations { get; set; }
    }
}
