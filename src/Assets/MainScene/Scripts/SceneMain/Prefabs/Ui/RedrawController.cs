/*
 * Drives the hand-redraw button. Clicking submits a redraw transaction, hovering tints an outline
 * green or red by whether a reset is allowed, and each frame a disable overlay covers the button
 * when a reset is not allowed. Mission messages keep the ticket icons and the cost sprite in step
 * with the redraws left. They also pop up floating numbers when the redraw count or the wave timer
 * changes.
 */
using System;
using System.Collections.Generic;
using SceneMain.Components;
using Bravator.Core.Domain.Transactions.Cards;
using SceneMain;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneMain.Prefabs.Ui
{
    public class RedrawController : MissionMonoBehaviour, Bravator.Core.Domain.Messengers.MissionConsumers.IOnMissionRedrawnConsumer, Bravator.Core.Domain.Messengers.MissionConsumers.IOnMissionWaveSpawnTimeChangedConsumer,
						   															Bravator.Core.Domain.Messengers.MissionConsumers.IOnMissionRedrawsLeftChangedConsumer, Bravator.Core.Domain.Messengers.MissionConsumers.IOnMissionInitConsumer
    {
        [SerializeField] private Image[] _redrawTicketImages;
        [SerializeField] private Image _disableImage;
        [SerializeField] private Image _outlineImage;
        [SerializeField] private Image _costImage;
        [SerializeField] private RedrawTooltipVictimComponent _tooltipComponent;
        [Header("Penalty")] [SerializeField] private Transform _penaltyContainer;
        [Header("PenaltyIcon")] [SerializeField] private Sprite _initiativePenaltyIcon;
        [SerializeField] private Color _initiativeIconColor;
        [SerializeField] private Sprite _timePenaltyIcon;
        [SerializeField] private Color _timeIconColor;

        public void OnClick_ResetHand()
        {
			Core.MissionEnvironment.TransactionService.Process(new Bravator.Core.Domain.Transactions.Cards.RedrawTransaction(), null);
        }

        public void OnMouse_Enter()
        {
            // Comparing with true makes a missing redraw service count as not allowed, so the
            // outline turns red.
            var color = Core.MissionEnvironment.RedrawService?.CanResetHand() == true ? UnityEngine.Color.green : UnityEngine.Color.red;
            color.a = 0.25f;
            _outlineImage.color = color;
            _outlineImage.enabled = true;
        }

        public void OnMouse_Exit() => _outlineImage.enabled = false;

        protected override void OnUpdate()
        {
            // Uses the same null handling, so with no service the overlay stays on.
            _disableImage.enabled = Core.MissionEnvironment.RedrawService?.CanResetHand() != true;
        }

        public void OnMissionInit()
        {
            UpdateRedrawIndicators();
            UpdateCostImage();
        }

        public void OnMissionRedraw(System.Collections.Generic.List<Guid> staticCardIds) => UpdateCostImage();

        /// <summary>
        /// The delta is shown negated, so a positive time delta pops up as a negative number.
        /// </summary>
        public void OnWaveSpawnTimeChanged(int timeDelta) => MainController.Instance.ScreenTextWithIconController.ShowScreenNumericText(-timeDelta, _timePenaltyIcon,
            _timeIconColor, _penaltyContainer);

        public void OnRedrawsLeftChanged(int difference)
        {
            UpdateRedrawIndicators();
            UpdateCostImage();
            MainController.Instance.ScreenTextWithIconController.ShowScreenNumericText(difference, _initiativePenaltyIcon,
                _initiativeIconColor, _penaltyContainer);
        }

        private void UpdateCostImage()
        {
            // Shows one sprite while redraws remain and switches to the other once the count
            // reaches zero.
            var costImageName = Core.MissionEnvironment.RedrawService.RedrawsLeft > 0 ? "indication_free" : "indication_bravator";
            _costImage.sprite = AssetBundleLoader.GetSprite(costImageName, false);
        }

        private void UpdateRedrawIndicators()
        {
            // Lights the first RedrawsLeft tickets: with 4 images and 2 left, indices 0 and 1 show
            // and 2 and 3 hide. A count above the image count lights them all.
            for (int i = 0; i < _redrawTicketImages.Length; i++)
            {
                _redrawTicketImages[i].enabled = i < Core.MissionEnvironment.RedrawService.RedrawsLeft;
            }
        }
    }
}
