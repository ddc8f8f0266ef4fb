/*
 * Renders one road segment on the map, picking its sprite from the biome, the segment's sides, its
 * rotation and its building state. Selection and hover are routed to the road-level object that
 * owns the segment. Init must run before any other member, because nearly every member reads the
 * assigned road part. Draft segments are only tinted, while built segments also register for
 * destruction, tooltip and wave events, and OnDestroy follows the same draft/non-draft split.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain;
using Bravator.Core.Domain.BuildingModels;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Interfaces.DropObjects;
using SceneMain.TooltipInfos;
using UnityEngine;
using Utils.UtilComponents;

namespace SceneMain.Prefabs
{
    public class RoadPartPrefab : Global.EntityPrefab, IHighlight, IBuildingPrefab, IRayCastHoverable, ITooltipVictim, ICastTargetSpellDropObject
    {
        private IRoadPart _roadPart;
        /// <summary>
        /// Resolved once on first use and includes inactive children; highlight components added to
        /// the hierarchy later are not picked up.
        /// </summary>
        private readonly Lazy<List<BuildingHighlightComponent>> _selectableImages;

        public SpriteRenderer Image;

        public new IBuilding Building => _roadPart;

        /// <summary>
        /// Drafts and segments without a road cannot be selected; otherwise selection goes to the
        /// object stored under the road's Id in RoadController.Roads, or to null if that road is
        /// not registered.
        /// </summary>
        public IGlobalSelectable SelectObject =>
            Building is RoadPartDraft || Road == null
                ? null
                : MainController.Instance.RoadController.Roads.ContainsKey(Road.Id) 
                    ? MainController.Instance.RoadController.Roads[Road.Id]
                : null;

        public IRaycastClickable ClickObject => null;
        /// <summary>
        /// Unlike selection, hover falls back to this segment when there is no road or the road is
        /// not registered, so a lone segment still gets hover handling.
        /// </summary>
        public IRayCastHoverable HoverObject => Road == null
            ? this
            : MainController.Instance.RoadController.Roads.ContainsKey(Road.Id) 
                ? MainController.Instance.RoadController.Roads[Road.Id]
            : this;

        public int SelectPriority => 1;
        /// <summary>
        /// Segments ignore raycasts while a movable camp is selected.
        /// </summary>
        public bool IsActive => !MainController.Instance.MovableCampSelected; 
        public Road Road => _roadPart.Structure;

        public Bravator.Core.Common.Point Location => Building.Location;
        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;
        public bool TextUpdateNeeded => false;
        public Vector3 ToolTipPositionOnScreen { get; }
        public Vector3 ToolTipVictimPositionOnScreen { get; }

        /// <summary>
        /// A new array is built on every read, translating the building model's title and
        /// description at that moment.
        /// </summary>
        public TooltipInfo[] Tooltips => new []
        {
            new TooltipInfo(LocalizationDataManager.Translate(Building.BuildingModel.TitleTranslation),
                LocalizationDataManager.Translate(Building.BuildingModel.DescriptionTranslation), false)
        };

        public RoadPartPrefab()
        {
            // Wrapped in a Lazy so the child component search runs when the images are first
            // needed, not during construction.
            _selectableImages = new Lazy<List<BuildingHighlightComponent>>(
                () => gameObject.GetComponentsInChildren<BuildingHighlightComponent>(true).ToList());
        }

        public void Init(IRoadPart roadPart, bool isTransparentDraft = false)
        {
            _roadPart = roadPart;

            if (Building is RoadPartDraft)
            {
                // Drafts only get a tint and join no events or tooltips, which is why OnDestroy
                // returns early for them.
                var color = isTransparentDraft
                    ? UiConstants.Colours.WhiteTransparentDraft
                    : UiConstants.Colours.White;
                
                ChangeColor(color);
            }
            else
            {
                // Built segments refresh their sprite when the domain part is destroyed, because
                // the building state is part of the sprite name.
                _roadPart.OnDestroyed += OnDestroyed;

                foreach (var image in _selectableImages.Value)
                {
                    // Colliders are placed at the segment's map location so raycasts land on the
                    // right tile.
                    image.UpdateCollider2D(Location);
                }

                TooltipsWindowController.Instance.RegisterVictim(this);
                Core.MissionEnvironment.MissionMessenger.OnWaveDefeated += OnWaveDefeated;
            }

            // Runs for drafts and built parts alike, so every segment gets a sprite straight away.
            UpdateView();
        }

        public void OnBuildingStateChanged(BuildingState oldState)
        {
            UpdateView();
        }

        public void TurnAreaEffectOn(Color color)
        {
            
        }

        public void TurnAreaEffectOff()
        {
            
        }

        public void TurnSelectedEffectOn(OutlineChannels channelCode, Color? color, int[] additionalCullingMaskLayers = null)
        {
            foreach (var image in _selectableImages.Value)
            {
                image.TurnSelectedEffectOn(channelCode, color);
            }
        }


        public void TurnSelectedEffectOff()
        {
            foreach (var image in _selectableImages.Value)
            {
                image.TurnSelectedEffectOff();
            }
        }

        private void OnWaveDefeated(object sender, WaveDefeatedEventArgs eventArgs)
        {
            var currentState = _roadPart.CurrentBuildingState;
        }

        /// <summary>
        /// Returns the whole road, not the segment, when the card's play strategy accepts it; a
        /// segment that belongs to no road yields null.
        /// </summary>
        public IEntity GetSpellTarget(ICardData cardData, MissionCard missionCard)
        {
            var road = _roadPart.Structure;
            if (road != null)
            {
                if (missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, road))
                    return road;
            }
            return null;
        }

        private void UpdateView()
        {
            // The atlas is chosen by the renderer's sorting layer, so moving Image to another
            // layer changes which atlas the sprite name is looked up in.
            var atlas =
                MainController.Instance.AtlasController.GetAtlas(this.Image.sortingLayerName);

            var biomeCode = Core.MissionEnvironment.MissionDataManager.Mission.SubBiome.Biome;

            // The name combines biome, the model's sides, the tile rotation and the current
            // building state, so a change of state alone gives a different sprite.
            Image.sprite = atlas.GetSprite(
                Utils.ImageHelper.GetRoadSpriteName(biomeCode, 
                    Building.BuildingModel.Sides, 
                    _roadPart.TileBuilding.Rotation, 
                    _roadPart.CurrentBuildingState));
        }

        private void ChangeColor(Color color)
        {
            foreach (var image in _selectableImages.Value)
            {
                image.Image.color = color;
            }
        }

        private void OnDestroyed(object sender, EventArgs e)
        {
            UpdateView();
        }

        public void RayCastHoverIn()
        {
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
            // The hover outline on a segment uses the not-selectable colour, while hovering a
            // whole road uses the selectable one.
            HighlightController.Instance.TurnSelectedEffectOn(this, UiConstants.OutlineLayers.HoverOutlineChannelCode,
                true, GameDataManager.Instance.UiSettings.OutlineNotSelectableItemColor);
        }

        public void RayCastHoverOut()
        {
            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            if (Building is RoadPartDraft)
                return;

            // Guards against OnDestroy running before Init has assigned a part.
            if (_roadPart != null)
                _roadPart.OnDestroyed -= OnDestroyed;

            TooltipsWindowController.Instance.DeleteVictim(this);
        }
    }
}
