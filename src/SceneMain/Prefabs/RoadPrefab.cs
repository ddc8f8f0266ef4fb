/*
 * Represents a whole road as a single selectable, hoverable tooltip target built from its domain
 * road. Outline drawing is left to HighlightController, and per-segment highlights go to the
 * road's RoadPartPrefab segments. Construction registers the object with the tooltip window at
 * once. Selecting outlines the road in yellow and opens its info window; deselecting clears every
 * highlight and hides the window.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Domain.BuildingModels;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using SceneMain.TooltipInfos;
using UnityEngine;


namespace SceneMain.Prefabs
{
    public class RoadPrefab : Bravator.Core.Domain.BaseEntity, IGlobalSelectable, IRayCastHoverable, ITooltipVictim, IHighlight
    {
        private readonly Bravator.Core.Domain.Road _structure;
        /// <summary>
        /// Filled by EnsureCacheIsReady and stays null until TurnSelectedEffectOn first runs.
        /// </summary>
        private List<RoadPartPrefab> _roadParts;
        /// <summary>
        /// Stays zero until the first TurnSelectedEffectOn, so TurnSelectedEffectOff loops over
        /// nothing before the list exists.
        /// </summary>
        private int _roadPartsCount;

        public bool TextUpdateNeeded => false;
        public Vector3 ToolTipPositionOnScreen { get; }

        /// <summary>
        /// Built through TooltipInfoFactory from the domain road on every read.
        /// </summary>
        public TooltipInfo[] Tooltips => TooltipInfoFactory.GetObjectTooltip(_structure).Tooltips;

        public Vector3 ToolTipVictimPositionOnScreen { get; }

        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;

        public RoadPrefab(Bravator.Core.Domain.Road structure) : base()
        {
            _structure = structure;
            TooltipsWindowController.Instance.RegisterVictim(this);
        }

        public void OnGlobalSelect()
        {
            HighlightController.Instance.HighlightOutlineRoad(_structure, OutlineChannels.Yellow, false);
            MainController.Instance.WindowController.TryShowInfoWindow(_structure);
        }

        public void OnGlobalDeselect()
        {
            // Clears all highlights, not only this road's outline.
            HighlightController.Instance.Clear();
            MainController.Instance.WindowController.HideInfoWindow();
        }

        public void RayCastHoverIn()
        {
            HighlightController.Instance.HighlightOutlineRoad(_structure,
                UiConstants.OutlineLayers.HoverOutlineChannelCode, true,
                GameDataManager.Instance.UiSettings.OutlineSelectableItemColor);
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public void RayCastHoverOut()
        {
            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        public void TurnAreaEffectOn(Color color)
        {
        }

        public void TurnAreaEffectOff()
        {
        }

        public void TurnSelectedEffectOn(OutlineChannels channelCode, Color? color,
            int[] additionalCullingMaskLayers = null)
        {
            // The segment list is rebuilt on every call, so it includes segments added since the
            // last call.
            EnsureCacheIsReady();
            for (var i = 0; i < _roadPartsCount; i++)
            {
                _roadParts[i].TurnSelectedEffectOn(channelCode, color);
            }
        }

        public void TurnSelectedEffectOff()
        {
            // Works on the segments found by the last TurnSelectedEffectOn; segments added after
            // that are not switched off here.
            for (var i = 0; i < _roadPartsCount; i++)
            {
                _roadParts[i].TurnSelectedEffectOff();
            }
        }

        private void EnsureCacheIsReady()
        {
            _roadParts = new List<RoadPartPrefab>();
            var structureId = _structure.Id;

            // Segments are matched by road Id, and segments whose Road is null are skipped.
            foreach (var (_, roadPart) in MainController.Instance.RoadController.RoadParts)
            {
                if (roadPart.Road != null && roadPart.Road.Id == structureId)
                    _roadParts.Add(roadPart);
            }

            _roadPartsCount = _roadParts.Count;
        }
    }
}
