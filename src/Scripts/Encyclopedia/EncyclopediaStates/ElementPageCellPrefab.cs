/*
 * One cell of the element damage table, showing the percentage multiplier an attacker element of a
 * given level gets against a defender element. Init stores the cell's grid position and fetches
 * the integer multiplier from game data. It then picks a band colour and a random background
 * sprite, writes the percent text, builds a localized tooltip and registers the cell with
 * TooltipsWindowController; OnDisable unregisters it. Pointer enter and exit only raise events,
 * leaving highlighting to subscribers, which call Highlight and ClearHighlight.
 */
using System;
using Extensions;
using Global;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Helpers;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

namespace SceneEncyclopedia
{
    public class ElementPageCellPrefab : EntityPrefab, IPointerEnterHandler, IPointerExitHandler, ITooltipVictim
    {
        [SerializeField] private Image _cellBackground;
        [SerializeField] private TextMeshProUGUI _damageMultiplierText;
        [SerializeField] private Sprite[] _cellImages;
        [SerializeField] private Image _highlightImage;
        /// <summary>
        /// Grid coordinates set by Init; the page's hover handler uses them to find the row and
        /// column to highlight.
        /// </summary>
        public int RowIndex { get; private set; }
        public int ColumnIndex { get; private set; }
        public bool TextUpdateNeeded => false;

        /// <summary>
        /// The tooltip appears 50 units below the cell's world position.
        /// </summary>
        public Vector3 ToolTipPositionOnScreen => new Vector3(transform.position.x, transform.position.y - 50);
        public Vector3 ToolTipVictimPositionOnScreen => transform.position;
        public TooltipInfo[] Tooltips { get; private set; }

        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;

        public void Init(int rowIndex, int columnIndex, Vector2 spawnPosition, ElementCode attackerElementCode, int attackerLevel, ElementCode defenderElementCode)
        {
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
            transform.localPosition = spawnPosition;
            var damageMultiplier = Bravator.Core.GameData.GameDataManager.Instance.ElementPowers.GetDamageMultiplier(attackerElementCode, attackerLevel, defenderElementCode);
            var cellBackgroundColor = GetBackgroundColor(damageMultiplier);
            UpdateBackground(cellBackgroundColor);
            UpdateText(damageMultiplier);
            
            var tooltipDescription = Bravator.Core.LocalizationData.LocalizationDataManager.Translate("ElementPowerDescription");
            var attackerElementName = Bravator.Core.LocalizationData.LocalizationDataManager.Translate(Bravator.Core.GameData.GameDataManager.Instance.Elements.GetItem(attackerElementCode).TitleTranslation);
            var defenderElementName = Bravator.Core.LocalizationData.LocalizationDataManager.Translate(Bravator.Core.GameData.GameDataManager.Instance.Elements.GetItem(defenderElementCode).TitleTranslation);
            // The localized format string receives, in order, the attacker name, the attacker
            // level, the band colour as hex, the multiplier and the lowercased defender name; the
            // colour is the one given to the background, including a zero-alpha white.
            tooltipDescription = string.Format(tooltipDescription, attackerElementName, attackerLevel, cellBackgroundColor.ToHex(), damageMultiplier, defenderElementName.ToLower());
            Tooltips = new[]
            {
                new TooltipInfo(null, tooltipDescription)
            };
            TooltipsWindowController.Instance.RegisterVictim(this);
        }

        public void Highlight()
        {
            _highlightImage.gameObject.SetActive(true);
        }

        public void ClearHighlight()
        {
            _highlightImage.gameObject.SetActive(false);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateBackground(Color color)
        {
            _cellBackground.sprite = GetRandomCellBackgroundSprite();
            _cellBackground.color = color;
        }

        private Sprite GetRandomCellBackgroundSprite()
        {
            // A sprite is picked again on every Init, so a redrawn table can show a different
            // background for the same cell.
            return _cellImages[RandomHelper.TrueRnd.Next(0, _cellImages.Length)];
        }

        /// <summary>
        /// Below NeutralDamageMultiplier the bands are: negative values white, 0–49 dark red, 50–74
        /// medium red, and 75 up to the neutral value bright red. At or above it: up to 100 white,
        /// 101–149 bright green, 150–199 medium green, and 200 or more dark green. For example, 120
        /// lands in bright green, and 60 in medium red when the neutral value is above 60.
        /// </summary>
        private Color GetBackgroundColor(int damageMultiplier)
        {
            Color color;
            if (damageMultiplier < Bravator.Core.GameData.Models.ElementPowersModel.NeutralDamageMultiplier)
            {
                if (damageMultiplier < 50)
                {
                    color = damageMultiplier >= 0
                        ? GlobalScope.GameDataManager.UiSettings.EncyclopediaDarkRedColor
                        : Color.white;
                }
                else if (damageMultiplier < 75)
                {
                    color = GlobalScope.GameDataManager.UiSettings.EncyclopediaMediumRedColor;
                }
                else
                {
                    color = GlobalScope.GameDataManager.UiSettings.EncyclopediaBrightRedColor;
                }
            }
            else
            {
                if (damageMultiplier < 101)
                {
                    color = Color.white;
                }
                else if (damageMultiplier < 150)
                {
                    color = GlobalScope.GameDataManager.UiSettings.EncyclopediaBrightGreenColor;
                }
                else if (damageMultiplier < 200)
                {
                    color = GlobalScope.GameDataManager.UiSettings.EncyclopediaMediumGreenColor;
                }
                else
                {
                    color = GlobalScope.GameDataManager.UiSettings.EncyclopediaDarkGreenColor;
                }
            }

            // Any result equal to white, including a settings colour that is white, gets zero
            // alpha, so negative and near-neutral cells show no tint.
            if (color == Color.white)
            {
                color.a = 0;
            }

            return color;
        }

        private void UpdateText(int damageMultiplier)
        {
            _damageMultiplierText.text = $"{damageMultiplier}%";
        }

        /// <summary>
        /// Unregisters from the tooltip window whenever the cell is deactivated, pairing with the
        /// RegisterVictim call in Init.
        /// </summary>
        private void OnDisable()
        {
            TooltipsWindowController.Instance.DeleteVictim(this);
        }
    }
}
