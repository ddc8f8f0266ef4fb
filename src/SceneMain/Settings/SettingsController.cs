/*
 * On Start, loads the language button prefab once and adds one button per known language under
 * ButtonsContainer, passing each button its LanguageModel through Init.
 */
using SceneSettings.Prefabs;
using UnityEngine;
using Utils;

namespace SceneSettings
{
    public class SettingsController : MonoBehaviour
    {

        public Transform ButtonsContainer;

        public void Start()
        {
            var languageButton = PrefabBundleLoader.GetPrefab<LanguageButton>("_scenes/settings/LanguageButton");
            foreach (var kvp in Bravator.Core.LocalizationData.LocalizationDataManager.Languages)
            {
                var btn = Instantiate(languageButton, ButtonsContainer);
                btn.Init(kvp.Value);
            }
        }
    }
}
