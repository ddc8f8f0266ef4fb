/*
 * Shows one numbered tier button under the card details view. Init stores the tier, the active
 * flag and the callback, and styles the font size, color and sprite from the selected or normal
 * serialized values. A click reports the tier through the callback only when this icon is not the
 * active one.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SceneEncyclopedia
{
	public class ResearchCardTierIconPrefab : MonoBehaviour
	{
		[SerializeField]
		private Sprite _normalIcon;
		[SerializeField]
		private Sprite _selectedIcon;
		[SerializeField]
		private Color _normalColor;
		[SerializeField]
		private Color _selectedColor;
		[SerializeField]
		private int _normalFontSize;
		[SerializeField]
		private int _selectedFontSize;
		[SerializeField]
		private Image _icon;
		[SerializeField]
		private TextMeshProUGUI _tierText;
		[SerializeField]
		private Button _button;

		private int _tier;
		private bool _isActive;
		private Action<int> _onTierIconClick;

		private void Awake()
		{
			// The listener is added once here. A reused icon only gets new values and a new
			// callback through Init.
			_button.onClick.AddListener(OnButtonClick);
		}

		public void Init(int tier, bool isActive, Action<int> tierIconClick)
		{
			_tier = tier;
			_isActive = isActive;
			_onTierIconClick = tierIconClick;

			_tierText.text = tier.ToString();
			_tierText.fontSize = isActive ? _selectedFontSize : _normalFontSize;

			_icon.color = isActive ? _selectedColor : _normalColor;
			_icon.sprite = isActive ? _selectedIcon : _normalIcon;
		}

		private void OnButtonClick()
		{
			// Clicking the already selected tier does nothing, and a null callback is skipped.
			if (!_isActive)
			{
				_onTierIconClick?.Invoke(_tier);
			}
		}
	}
}
