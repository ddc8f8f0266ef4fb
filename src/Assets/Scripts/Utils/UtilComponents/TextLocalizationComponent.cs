using Bravator.Core.LocalizationData;
using UnityEngine;
using UnityEngine.UI;

namespace Utils.UtilComponents
{
    /// <summary>
    /// RequireComponent guarantees that GetComponent&lt;Text&gt; in Start finds a Text. The
    /// translation is set once; later language changes don't refresh it.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class TextLocalizationComponent : MonoBehaviour
    {
        private Text _text;

        public string LocalizationKey;

        // Start is called before the first frame update
        public void Start()
        {
            _text = GetComponent<Text>();

            // Если не добавлен LocalizationKey, то скорее всего он автоматич. добавлен через другие компоненты.
            if (!string.IsNullOrEmpty(LocalizationKey))
                _text.text = LocalizationDataManager.Translate(LocalizationKey);
        }
    }
}
