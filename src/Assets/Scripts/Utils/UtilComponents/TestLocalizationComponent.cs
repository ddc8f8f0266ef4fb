/*
 * A test screen for localization data. Awake makes sure the shared YAML loader exists and that
 * localization is loaded, with "en" as the first language. Each OnGUI frame draws one button per
 * known language. A click loads that language and writes every key and translation pair into all
 * assigned text fields.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.LocalizationData;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Utils.UtilComponents
{
    using TMPro;

    public class TestLocalizationComponent : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI[] _texts;

        private void Awake()
        {
            // Reuses a loader another component already set, and creates one only when none
            // exists.
            YamlLoader.Instance = YamlLoader.Instance ?? new YamlLoader();

            // Skipped when already loaded, so a language chosen earlier is not reset to "en".
            if (!LocalizationDataManager.IsLoaded)
                LocalizationDataManager.Init(YamlLoader.Instance, "en");
        }

        private void OnGUI()
        {
            var height = Screen.height;
            // Font size is 2% of the screen height in integer math: 1080 * 2 / 100 = 21.
            var style = new GUIStyle
            {
                alignment = TextAnchor.UpperLeft,
                fontSize  = height * 2 / 100,
                normal    = { textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f) }
            };

            foreach (var language in LocalizationDataManager.Languages)
            {
                // GUILayout.Button returns true only in the frame of the click, so each click
                // loads the language once.
                if (GUILayout.Button($"<<< {language.Key.ToUpper()} >>>", style)) 
                    UpdateLanguage(language.Key);
            }
        }

        private void UpdateLanguage(string languageCode)
        {
            LocalizationDataManager.LoadLanguage(languageCode);
            ShowLocalizations();
        }

        private void ShowLocalizations()
        {
            // One line per translation, "key >>> value". The same text goes to every field in
            // _texts.
            StringBuilder localizations = new StringBuilder();

            foreach (var translation in LocalizationDataManager.Translations)
            {
                localizations.AppendLine($"{translation.Key} >>> {translation.Value}");
            }

            foreach (var text in _texts)
            {
                text.text = localizations.ToString();
            }
        }
    }
}
