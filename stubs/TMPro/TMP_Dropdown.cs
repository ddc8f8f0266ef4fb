// Stand-in for TextMesh Pro's dropdown: keeps its options and chosen index (a change through value raises onValueChanged
// and refreshes the caption); a click opens a list of toggles below it, one per option, and choosing one closes it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private TextMeshProUGUI m_CaptionText;
        private List<OptionData> _options = new List<OptionData>();
        private int _value;
        private GameObject _list;

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public List<OptionData> options
        {
            get { return _options; }
            set
            {
                _options = value ?? new List<OptionData>();
                RefreshShownValue();
            }
        }

        public int value
        {
            get { return _value; }
            set { SetValue(value, true); }
        }

        private void SetValue(int input, bool sendCallback)
        {
            if (input == _value || _options.Count == 0)
            {
                return;
            }
            _value = Mathf.Clamp(input, 0, _options.Count - 1);
            RefreshShownValue();
            if (sendCallback)
            {
                onValueChanged.Invoke(_value);
            }
        }

        public void AddOptions(List<string> options)
        {
            foreach (var option in options)
            {
                _options.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (m_CaptionText != null)
            {
                m_CaptionText.text = _value >= 0 && _value < _options.Count ? _options[_value].text : "";
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                Show();
            }
        }

        public void Show()
        {
            if (_list != null || !IsActive() || !IsInteractable() || _options.Count == 0)
            {
                return;
            }
            // The list is built from plain children in code, not from a template, and no blocker
            // is added, so a click outside leaves it open; TextMesh Pro builds from its template
            // and closes on an outside click.
            var size = ((RectTransform)transform).rect.size;
            _list = NewChild("Dropdown List", transform, size, Vector2.zero);
            for (var i = 0; i < _options.Count; i++)
            {
                var index = i;
                var item = NewChild("Item " + i + ": " + _options[i].text, _list.transform, size, new Vector2(0f, -(i + 1) * size.y));
                item.AddComponent<Image>();
                var toggle = item.AddComponent<Toggle>();
                toggle.SetIsOnWithoutNotify(i == _value);
                toggle.onValueChanged.AddListener(on => OnSelectItem(index));
                NewChild("Item Label", item.transform, size, Vector2.zero).AddComponent<TextMeshProUGUI>().text = _options[i].text;
            }
        }

        private static GameObject NewChild(string name, Transform parent, Vector2 size, Vector2 position)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            var rect = (RectTransform)go.transform;
            rect.sizeDelta = size;
            rect.anchoredPosition = position;
            return go;
        }

        private void OnSelectItem(int index)
        {
            value = index;
            Hide();
        }

        public void Hide()
        {
            if (_list == null)
            {
                return;
            }
            // The list is destroyed at once here, while TextMesh Pro fades it out and destroys it
            // after a delay.
            DestroyDropdownList(_list);
            _list = null;
        }

        protected virtual void DestroyDropdownList(GameObject dropdownList)
        {
            Destroy(dropdownList);
        }
    }
}
