/*
 * Shows one enchant as an icon with a hover tooltip. Init sets the sprite, builds the tooltip text
 * from the model's translations and registers with the tooltip controller on its first call only.
 * Calling Init again on the same object therefore just replaces the content. The pointer handlers
 * raise the enter and exit events of the tooltip victim contract, and OnDestroy removes the
 * registration.
 */
using System;
using Global;
using SceneMain.Prefabs.Interfaces;
using Bravator.Core.GameData.Models;
using Bravator.Core.LocalizationData;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;
using UnityEngine.UI;

namespace SceneMain.Prefabs.Ui
{
    public class OneEnchantViewPrefab : EntityPrefab, ITooltipVictim, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Set on the first registration so repeated Init calls register only once.
        /// </summary>
        private bool _isRegistered;
        
        [SerializeField] private Image _oneEnchantViewImage;

        public bool TextUpdateNeeded => false;
        
        /// <summary>
        /// The tooltip anchor sits 50 units below the object's position.
        /// </summary>
        public Vector3 ToolTipPositionOnScreen =>
            new Vector3(transform.position.x, transform.position.y - 50, 0);

        public Vector3 ToolTipVictimPositionOnScreen => transform.position;

        public TooltipInfo[] Tooltips { get; private set; }

        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;

        public void Init(EnchantModel model)
        {
            _oneEnchantViewImage.sprite = AssetBundleLoader.GetSprite(model.Image);

            var title = model.TitleTranslation.Translate();
            var description = model.DescriptionTranslation.Translate();
            Tooltips = new TooltipInfo[]{new TooltipInfo(title, description, false, null)};
            
            if (_isRegistered == false)
            {
                TooltipsWindowController.Instance.RegisterVictim(this);
                _isRegistered = true;
            }
        }
        
        public void OnPointerEnter(PointerEventData eventData)
        {
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            TooltipsWindowController.Instance.DeleteVictim(this);
        }
    }
}
