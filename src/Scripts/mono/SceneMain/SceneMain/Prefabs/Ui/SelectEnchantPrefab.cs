/*
 * One selectable enchant tile that shows the enchant's image, a selection frame and a tooltip, and
 * reports clicks through OnTrySelect keyed by the enchant code. Selection is applied from outside
 * through SelectLocal and DeselectLocal. SetRecommended chooses between the normal and the error
 * image and can add an error line to the tooltip. Init registers the tile with the tooltip
 * controller and OnDestroy removes it.
 */
using System;
using Bravator.Core.GameData.Enums;
using GameDataManager = Bravator.Core.GameData.GameDataManager;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using Global;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;

namespace SceneMain.Prefabs.Ui
{
    public class SelectEnchantPrefab : EntityPrefab, ILocalSelectable<int>, ITooltipVictim, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Places the tooltip 40 units below the tile's position.
        /// </summary>
        private const int TooltipOffsetY = -40;

        private bool _isSelected;
        private bool _isRecommended;
        private bool _isHover;
        private string _errorTooltip;
        private EnchantModel _enchantModel;
        
        /// <summary>
        /// The enchant code cast to int, used as the selection key sent through OnTrySelect.
        /// </summary>
        public int Guid => (int) _enchantModel.Code;
        public EnchantCode Code => _enchantModel.Code;
        public bool TextUpdateNeeded { get; } = false;
        public Vector3 ToolTipPositionOnScreen => new Vector3(transform.position.x, transform.position.y + TooltipOffsetY, 0);

        public TooltipInfo[] Tooltips
        {
            get
            {
                // A second, red entry with the error text is added only when an error text is set
                // and the enchant is not recommended. Otherwise the tooltip shows only the title
                // and description.
                return string.IsNullOrEmpty(_errorTooltip) || _isRecommended
                    ? new[]
                    {
                        new TooltipInfo(LocalizationDataManager.Translate(_enchantModel.TitleTranslation),
                            LocalizationDataManager.Translate(_enchantModel.DescriptionTranslation))
                    }
                    : new[]
                    {
                        new TooltipInfo(LocalizationDataManager.Translate(_enchantModel.TitleTranslation),
                            LocalizationDataManager.Translate(_enchantModel.DescriptionTranslation)),
                        new TooltipInfo(null, "<color=#ff1100>" + _errorTooltip + "</color>")
                    };
            }
        }

        public Vector3 ToolTipVictimPositionOnScreen => transform.position;

        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;

        public event TrySelectEventHandler<int> OnTrySelect;

        [SerializeField] private Image _selectedImage;
        [SerializeField] private GameObject _recommended;
        [SerializeField] private Image _image;

        public void Init(EnchantCode enchantCode)
        {
            _enchantModel = GameDataManager.Instance.Enchants.GetItem(enchantCode);
            _image.sprite = AssetBundleLoader.GetSprite(_enchantModel.Image);
            
            TooltipsWindowController.Instance.RegisterVictim(this);
        }
        
        public void Reset()
        {
            // Redraws only if one of the flags was set; the hover state is kept.
            if (_isSelected || _isRecommended)
            {
                _isSelected = false;
                _isRecommended = false;
                UpdateView();
            }
        }
        
        public void OnPointerClick(PointerEventData eventData)
        {
            // A click only asks to be selected; the frame changes when SelectLocal is called.
            OnTrySelect?.Invoke(Guid);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _isHover = true;
            UpdateView();
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _isHover = false;
            UpdateView();
            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        public void SelectLocal()
        {
            if (_isSelected)
            {
                return;
            }
            
            _isSelected = true;
            UpdateView();
        }

        public void DeselectLocal()
        {
            if (!_isSelected)
            {
                return;
            }
            
            _isSelected = false;
            UpdateView();
        }

        /// <summary>
        /// errorTooltip defaults to null, which leaves the tooltip with its single entry.
        /// </summary>
        public void SetRecommended(bool isRecommended, string errorTooltip = default)
        {
            _isRecommended = isRecommended;
            _errorTooltip = errorTooltip;
            
            UpdateView();
        }

        private void UpdateView()
        {
            // Returns early when the frame reference is null, which in Unity is also true for a
            // destroyed Image.
            if (_selectedImage == null)
            {
                return;
            }
            
            // The frame shows while selected or hovered. It is grey only when hovered without
            // being selected.
            _selectedImage.gameObject.SetActive(_isSelected || _isHover);
            _selectedImage.color = _isHover && !_isSelected ? Color.gray : Color.white;
            
            // The recommended marker is always hidden; recommendation shows only through the
            // choice of image.
            _recommended.SetActive(false);
            // A tile that is not recommended gets the error image on every redraw. Init alone sets
            // the normal image.
            _image.sprite = AssetBundleLoader.GetSprite(_isRecommended ? _enchantModel.Image : _enchantModel.ImageError);
        }
        
        public override void OnDestroy()
        {
            base.OnDestroy();
            TooltipsWindowController.Instance.DeleteVictim(this);
        }
    }
}
