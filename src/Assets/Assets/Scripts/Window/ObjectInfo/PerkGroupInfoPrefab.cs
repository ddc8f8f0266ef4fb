/*
 * Sets a perk group's heading from a translation key.
 */
using Bravator.Core.LocalizationData;
using TMPro;
using UnityEngine;

namespace SceneMain.Windows.ObjectInfo
{
    public class PerkGroupInfoPrefab : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _title;

        public void Init(string titleTranslationKey)
        {
            _title.text = LocalizationDataManager.Translate(titleTranslationKey);
        }
    }
}
