/*
 * Root data model read from the localization directory: the list of available languages.
 */
using System.Collections.Generic;

namespace Bravator.Core.LocalizationData
{
    public class LocalizationDataModel
    {
        public List<LanguageModel> Languages { get; set; }
    }
}
