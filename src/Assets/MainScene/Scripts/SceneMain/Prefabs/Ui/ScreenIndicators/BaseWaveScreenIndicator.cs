/*
 * Screen indicator for a wave part that also acts as a tooltip source. Its tooltip is rebuilt from
 * the wave part on every read, and it raises hover and used events for listeners.
 */
using System;
using SceneMain.Helpers;
using SceneMain.Prefabs.Interfaces;
using Bravator.Core.Domain;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SceneMain.Prefabs.Ui.ScreenIndicators
{
    public abstract class BaseWaveScreenIndicator : BaseScreenIndicator, IReusablePrefab, ITooltipVictim
    {
        protected WavePart WavePart { get; private set; }
        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;

        public bool TextUpdateNeeded => false;
        public Vector3 ToolTipPositionOnScreen => Vector3.zero;

        public TooltipInfo[] Tooltips => WaveTooltipHelper.GetWavePartTooltip(WavePart);

        public Vector3 ToolTipVictimPositionOnScreen => Center.position;
        public event EventHandler<EventArgs> OnUsed;
        
        /// <summary>
        /// The tooltip window is registered only after WavePart is set, since Tooltips reads it.
        /// </summary>
        public virtual void Init(WavePart wavePart, Vector2 position)
        {
            Init(position);
            WavePart = wavePart;
            TooltipsWindowController.Instance.RegisterVictim(this);
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Detaches from UI ticks, the tooltip window and the indicators controller before raising
        /// OnUsed. Handlers therefore see an indicator that is already hidden and unregistered.
        /// </summary>
        public override void Deactivate()
        {
            base.Deactivate();
            gameObject.SetActive(false);
            TooltipsWindowController.Instance.DeleteVictim(this);
            ScreenIndicatorsController.Instance.RemoveIndicator(this);
            OnUsed?.Invoke(this, EventArgs.Empty);
        }
    }
}
