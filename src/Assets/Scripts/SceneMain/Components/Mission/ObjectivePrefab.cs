/*
 * One objective row in the mission UI: a text label and a checkbox image that shows either the
 * empty or the filled sprite. UpdateView sets both, while Check only fills the box, so only a
 * later UpdateView can empty it again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SceneMain
{
    public class ObjectivePrefab : MonoBehaviour
    {
        [SerializeField] 
        private Sprite _checkboxEmpty;
        
        [SerializeField] 
        private Sprite _checkboxFill;
        
        [SerializeField]
        private Image _checkbox;

        [SerializeField]
        private TextMeshProUGUI _objectiveText;
        
        public void UpdateView(string description, bool needCheck)
        {
            UpdateDescription(description);
            _checkbox.sprite = needCheck ? _checkboxFill : _checkboxEmpty;
        }

        public void UpdateDescription(string description)
        {
            _objectiveText.text = description;
        }

        public void Check()
        {
            _checkbox.sprite = _checkboxFill;
        }
    }
}
