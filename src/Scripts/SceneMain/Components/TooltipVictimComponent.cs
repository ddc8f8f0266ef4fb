/*
 * Makes a scene object a tooltip source. At Start it registers itself with
 * TooltipsWindowController. EventSystem pointer callbacks become mouse enter and exit events. The
 * Tooltips property supplies a translated title and description, and the position properties give
 * anchor points.
 */
using System;
using Global;
using Bravator.Core.LocalizationData;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SceneMain.Components
{
    public class TooltipVictimComponent : EntityPrefab, ITooltipVictim, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        protected string _titleTranslation;
        [SerializeField]
        protected string _descriptionTranslation;
        [SerializeField]
        protected bool _followMouse;
        [SerializeField]
        protected bool _useLarge;
        [SerializeField]
        protected bool _textUpdateNeeded;
        public Vector2 ToolTipOffset;

        /// <summary>
        /// Exposes the serialized flag to the tooltip controller.
        /// </summary>
        public bool TextUpdateNeeded => _textUpdateNeeded;

        public Vector3 ToolTipPositionOnScreen
        {
            get
            {
                if(!_followMouse)
                {
                    // A fixed anchor is the object's position plus the offset scaled by
                    // TooltipScale; for example, offset (0, 1) at scale 2 places it 2 units above.
                    return transform.position + (Vector3)ToolTipOffset * TooltipsWindowController.TooltipScale;
                }

                // When following the mouse, no anchor is computed and a zero vector is returned.
                return new Vector3();
            }
        }

        public virtual TooltipInfo[] Tooltips
        {
            get
            {
                // Empty keys skip translation and give empty strings. Text is rebuilt on every
                // read, so a current translation is used each time.
                string title = string.IsNullOrEmpty(_titleTranslation) ? string.Empty : LocalizationDataManager.Translate(_titleTranslation);
                string description = string.IsNullOrEmpty(_descriptionTranslation) ? string.Empty : LocalizationDataManager.Translate(_descriptionTranslation);
                return new[]
                {
                    new TooltipInfo(
                        title, 
                        description,
                        _useLarge)
                };
            }
        }
        
        public Vector3 ToolTipVictimPositionOnScreen => transform.position;

        /// <summary>
        /// Raised from the pointer handlers below; when nothing is subscribed, the null-conditional
        /// call does nothing.
        /// </summary>
        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;

        public void Start()
        {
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
    }
}
