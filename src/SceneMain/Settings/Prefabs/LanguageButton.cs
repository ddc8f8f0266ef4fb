/*
 * Button for one language. Init shows the language's title, and a click loads that language's
 * data, stores its code in the player options and switches to the menu scene, so Init must run
 * before any click.
 */
using Bravator.Core.LocalizationData;
using SceneMain;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneSettings.Prefabs
{
    public class LanguageButton : MonoBehaviour
    {
        private LanguageModel _language;
        
        public Text Title;
        
        public void Init(LanguageModel language)
        {
            _language = language;
            Title.text = _language.Title;
        }

        public void SelectLanguage_OnClick()
        {
            LocalizationDataManager.LoadLanguage(_language.Code);
            PlayerOptionsManager.Instance.SelectedLanguageCode = _language.Code;
            SceneStateController.Instance.ChangeScene(Enums.SceneState.Menu);
        }
    }
}
