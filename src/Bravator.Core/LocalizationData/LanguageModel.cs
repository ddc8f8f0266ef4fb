/*
 * Data model for one selectable language: its code, title and option name.
 */
namespace Bravator.Core.LocalizationData
{
    public class LanguageModel
    {
        public string Code { get; set; }
        public string Title { get; set; }
        public string OptionName { get; set; }
    }
}
