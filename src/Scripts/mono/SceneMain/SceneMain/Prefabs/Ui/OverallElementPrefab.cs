/*
 * Shows one element's overall level in the UI: an icon chosen from the element's mission buff
 * thresholds, a coloured highlight, the level number and a hover tooltip that lists every buff.
 * Init must run first, because it resolves the element model and loads the perk icons. UpdateView
 * then applies a level, picks the icon, drops the cached tooltip and registers with the tooltip
 * controller. The tooltip text is rebuilt on the next read of Tooltips, so it matches the last
 * level passed in. Disabling the object removes it from the tooltip controller.
 */
using System;
using System.Linq;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using GameDataManager = Bravator.Core.GameData.GameDataManager;
using Bravator.Core.GameData.Models;
using Bravator.Core.GameData.UiSettings;
using Bravator.Core.LocalizationData;
using SceneMain.Prefabs.Interfaces;
using Global;
using SceneMain.Helpers;
using Extensions;
using SceneMain.Kernel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SceneMain.Prefabs.Ui
{
    public class OverallElementPrefab : EntityPrefab, ITooltipVictim, IPointerEnterHandler, IPointerExitHandler
    {
        public bool TextUpdateNeeded { get; } = false;
        public Vector3 ToolTipPositionOnScreen { get; } = Vector3.zero;
        public Vector3 ToolTipVictimPositionOnScreen => transform.position;
        /// <summary>
        /// Built on the first read after each UpdateView, which resets the cache to null.
        /// </summary>
        public TooltipInfo[] Tooltips => _tooltips ?? (_tooltips = GetTooltipInfos(_elementModel, _overallElementLevel));
        public float ElementSpriteSize => _elementSprite.rectTransform.rect.width;
        
        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;
        
        public ElementCode ElementCode => _elementModel.Code;

        /// <summary>
        /// Last level passed to UpdateView. Both the icon choice and the tooltip colours compare it
        /// against the buff thresholds.
        /// </summary>
        private int _overallElementLevel;
        /// <summary>
        /// Position in MissionBuffs of the threshold the icon was last chosen from. It is kept
        /// between updates so that an unchanged position can skip the redraw.
        /// </summary>
        private int _currentBuffIndex;
        private Sprite[] _perkLevelIcons;
        private ElementModel _elementModel;
        private TooltipInfo[] _tooltips;

        [SerializeField] private Image _elementSprite;
        [SerializeField] private Image _elementBackHighlight;
        [SerializeField] private TMPro.TextMeshProUGUI _elementLevel;
        
        public void Init(ElementCode elementCode)
        {
            _elementModel = GameDataManager.Instance.Elements.GetItem(elementCode);
            
            // With no perk images, no icon array is created and Init ends here.
            if (_elementModel.MissionPerkImages == null)
            {
                return;
            }
            
            _perkLevelIcons = new Sprite[_elementModel.MissionBuffs.Count];
            for (var i = 0; i < _elementModel.MissionPerkImages.Length; i++)
            {
                _perkLevelIcons[i] = Utils.AssetBundleLoader.GetSprite(_elementModel.MissionPerkImages[i]);
            }
        }

        public void UpdateView(int overallElementLevel)
        {
            _overallElementLevel = overallElementLevel;
            _elementBackHighlight.color = _elementModel.Color;
            _elementLevel.text = overallElementLevel.ToString();
            UpdatePerkImage();
            
            // Cleared so the next Tooltips read rebuilds the text with the colours for the new
            // level.
            _tooltips = null;
            // Called on every update; OnDisable removes it again.
            TooltipsWindowController.Instance.RegisterVictim(this);
        }
        
        public void OnPointerEnter(PointerEventData eventData)
        {
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        private void UpdatePerkImage()
        {
            if (_elementModel.MissionBuffs == null)
            {
                return;
            }
            
            // counter follows the index of the current entry in the ordered MissionBuffs
            // enumeration.
            var counter = 0;
            var maxLevel = _elementModel.MissionBuffs.Keys.Last();
            foreach (var (level, _) in _elementModel.MissionBuffs)
            {
                // Stops at the first threshold above the level, or at the last entry once the top
                // threshold is reached. With thresholds 2, 4 and 6: level 0 stops at index 0,
                // level 3 at index 1, and levels 5, 6 and 9 all stop at index 2.
                if (_overallElementLevel < level || (_overallElementLevel >= maxLevel && level == maxLevel))
                {
                    // At the same non-zero position as last time, the sprite and highlight are
                    // already right and nothing changes. Index 0 is always reapplied.
                    if (_currentBuffIndex == counter && counter != 0)
                    {
                        break;
                    }
                
                    _currentBuffIndex = counter;
                    // Indexes 0 and 1 both show the first icon, and index n above 0 shows icon
                    // n-1. In the example above, index 2 shows the second icon.
                    _elementSprite.sprite = _perkLevelIcons[_currentBuffIndex == 0 ? 0 : _currentBuffIndex - 1];
                    // The highlight appears only once the first threshold has been reached.
                    _elementBackHighlight.enabled = _currentBuffIndex > 0;
                    return;
                }
            
                counter++;
            }
        }

        /// <summary>
        /// Builds a single tooltip whose body has one line per buff threshold, formatted as
        /// "(level) description". Each buff's "BuffToUseCode" setting names a second buff, and the
        /// description is taken from the perk derived from that second buff.
        /// </summary>
        private static TooltipInfo[] GetTooltipInfos(ElementModel elementModel, int overallElementLevel)
        {
            var title = LocalizationDataManager.Translate(elementModel.TitleTranslation);
            var sb = new System.Text.StringBuilder();
            
            if (elementModel.MissionBuffs != null)
            {
                foreach (var (level, buffCode) in elementModel.MissionBuffs)
                {
                    var buffModel = GameDataManager.Instance.Buffs.GetItem(buffCode);
                    var buffToUseCode = buffModel.Settings["BuffToUseCode"];
                    var perkModel = PerkViewHelper.GetPerkModelFromBuff(GameDataManager.Instance.Buffs.GetItem(buffToUseCode));
                    var description = PerkViewHelper.GetPerkFormattedDescription(perkModel);
                    // A threshold counts as reached when the level equals it, so level 4 shows the
                    // threshold-4 line in yellow. Only a strictly lower level greys the line.
                    var color = overallElementLevel < level ? UiConstants.Colours.LightGrayFont : UiConstants.Colours.YellowFont;
                    sb.AppendFormat("<color=#{0}>({1}) {2}</color>", color.ToHex(), level, description);
                    sb.AppendLine();
                }
            }

            var elementInfo = new ElementInfo(elementModel, 0);
            return new[]
            {
                new TooltipInfo(title, sb.ToString(), false, elementInfo)
            };
        }
        
        private void OnDisable()
        {
            TooltipsWindowController.Instance.DeleteVictim(this);
        }
    }
}
