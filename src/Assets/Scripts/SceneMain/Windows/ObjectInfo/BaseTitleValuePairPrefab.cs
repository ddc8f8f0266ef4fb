/*
 * Abstract base for a row of two TextMeshPro labels; subclasses set both labels at once through
 * UpdateText.
 */
using TMPro;
using UnityEngine;

namespace SceneMain.Windows.ObjectInfo
{
    public abstract class BaseTitleValuePairPrefab : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _title;

        [SerializeField]
        private TextMeshProUGUI _value;
        
        protected void UpdateText(string title, string value)
        {
            _title.text = title;
            _value.text = value;
        }
    }
}
