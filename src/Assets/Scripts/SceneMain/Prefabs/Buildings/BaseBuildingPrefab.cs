/*
 * Base map view for a building. Init binds an IBuilding and then drives its sprites, colliders,
 * night lights, tooltips, selection and highlight effects. Every colour change goes through the
 * BuildingHighlightComponent children, and ResetColor restores _defaultColor. That default is
 * white, or a transparent white for drafts, with its alpha adjusted for invisible entities.
 * BuildingDraft instances are left out of tooltips, selection and hover. Subclasses supply the
 * destruction handlers and may extend select, deselect, view updates and effects.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using SceneMain.TooltipInfos;
using Utils;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Common;
using SceneMain.Prefabs.Interfaces;
using Bravator.Core.Domain;
using SceneMain.Prefabs._3D;
using SceneMain.Components;
using SceneMain.Messengers;
using Utils.UtilComponents;
using Bravator.Core.Domain.Enums;
using Bravator.Core.GameData;
using UnityEngine.Rendering.Universal;
using System;
using SceneMain.Prefabs.Interfaces.DropObjects;
using Bravator.Core.Domain.Cards;

namespace SceneMain.Prefabs
{
    public abstract class BaseBuildingPrefab : Global.EntityPrefab, Buildings.ISelectableBuildingPrefab, ITooltipVictim
    {
        /// <summary>
        /// A NightLightComponent is made only when at least one light is assigned.
        /// </summary>
        [SerializeField] private List<UnityEngine.Rendering.Universal.Light2D> _lightSources;

        public GameObject NightContainer;

        private List<BuildingHighlightComponent> _selectableImages;

        protected List<BuildingHighlightComponent> SelectableImages
        {
            // Collected on first access, inactive children included; children added after that are
            // not picked up.
            get { return _selectableImages ??= gameObject.GetComponentsInChildren<BuildingHighlightComponent>(true).ToList(); }
        }

        private List<SpriteChanger> _biomeImages;

        private List<SpriteChanger> SeasonImages
        {
            // Backed by _biomeImages and cached the same way, inactive children included.
            get { return _biomeImages ??= gameObject.GetComponentsInChildren<SpriteChanger>(true).ToList(); }
        }
        public IBuilding Building { get; private set; }
        public _3D.AliveObstacleActivationComponent Wall { get; set; }

        /// <summary>
        /// Base colour that ResetColor applies to all highlight images; its alpha tracks
        /// invisibility.
        /// </summary>
        private Color _defaultColor;

        public abstract void OnDestroyed();
        public abstract void OnForceDestroyed();


        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;
        public bool TextUpdateNeeded { get => true; }
        public Vector3 ToolTipPositionOnScreen { get; }
        public Vector3 ToolTipVictimPositionOnScreen { get; }
        /// <summary>
        /// Built from the current Building on every read, so tooltip text follows the building's
        /// state.
        /// </summary>
        public virtual TooltipInfo[] Tooltips => TooltipInfoFactory.GetObjectTooltip(Building).Tooltips;


        /// <summary>
        /// Must run before Location, Position, collider updates or tooltips are used, since these
        /// read Building.
        /// </summary>
        public virtual void Init(IBuilding building, string prefabName, bool isTransparentDraft = false)
        {
            Building = building;

            if (_lightSources != null && _lightSources.Count > 0)
            {
                _nightLightComponent = new NightLightComponent(_lightSources, NightContainer, building);
            }

            if (building is IEntityCanStashCards stashed)
            {
                // The null-conditional makes a null list compare false, so the icon appears only
                // for at least one stashed card.
                if (stashed.StashedCards?.Count > 0)
                {
                    MainController.Instance.UiController.InitStashedCardsIcon(building.Id, stashed, Location);
                }
            }

            if (Building is BuildingDraft)
            {
                // Drafts take white or transparent white depending on the flag, applied at once
                // through ResetColor.
                _defaultColor = isTransparentDraft ? UiConstants.Colours.WhiteTransparentDraft : UiConstants.Colours.White;
                ResetColor();
            }
            else
            {
                _defaultColor = UiConstants.Colours.White;

                if (building is IInvisibleEntity invisibleEntity)
                {
                    UpdateColorTransparency();
                    invisibleEntity.OnInvisibleChanged += UpdateColorTransparency;
                }
            }

            // Runs after Building is set, because the colliders are placed from Building.Location.
            UpdateView();
            UpdateCollider();
        }

        void OnEnable()
        {
            // Also true while Building is still null, so a prefab enabled before Init registers as
            // a tooltip victim.
            if (Building is not BuildingDraft)
            {
                TooltipsWindowController.Instance.RegisterVictim(this);
            }
        }

        public virtual IEntity GetSpellTarget(ICardData cardData, Bravator.Core.Domain.MissionCard missionCard)
        {
            // Returns the building only when the card's spell strategy accepts it as a target;
            // otherwise null.
            return Building != null && missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, Building) ? Building : null;
        }

        public void ChangeColor(Color color)
        {
            // Sets only the image colour; area and selected effects are handled separately.
            foreach (var image in SelectableImages)
            {
                image.Image.color = color;
            }
        }

        public void ResetColor()
        {
            ChangeColor(_defaultColor);
        }

        public void OnRevealed()
        {
        }

        protected void UpdateNightComponent()
        {
            _nightLightComponent?.UpdateNightContainer();
        }

        protected virtual void ShowInfoWindow()
        {
            MainController.Instance.WindowController.TryShowInfoWindow(Building);
        }

        #region Select
        public virtual IGlobalSelectable SelectObject
        {
            get
            {
                // Drafts return null, so they cannot be globally selected.
                return CanSelectObject() ? this : null;
            }
        }

        public virtual IRayCastHoverable HoverObject
        {
            get
            {
                // Drafts are not hoverable; every other building hovers as itself.
                return Building is BuildingDraft ? null : this;
            }
        }

        public IRaycastClickable ClickObject { get { return null; } }

        public int SelectPriority => 3;

        /// <summary>
        /// Selection is switched off while a movable camp is selected.
        /// </summary>
        public bool IsActive => !MainController.Instance.MovableCampSelected;

        public Bravator.Core.Common.Point Location  => Building.Location;

        public Vector2 Position => Map2DHelper.ConvertToMapPoint(Building.Location);

        public void OnGlobalSelect()
        {
            ShowInfoWindow();

            // Castles draw a rune on hover; selecting one clears that drawing.
            if (Building is Bravator.Core.Domain.BuildingCastle)
            {
                MainController.Instance.RuneRenderer.Clear();
            }

            HighlightController.Instance.HighlightBuildingSelect(this, Building);

            OnSelect();
        }

        public virtual void RayCastHoverIn()
        {
            // The outline colour shows whether the building can be selected.
            Color outlineColor = SelectObject != null
                ? GameDataManager.Instance.UiSettings.OutlineSelectableItemColor
                : GameDataManager.Instance.UiSettings.OutlineNotSelectableItemColor;

            // Draws the castle's rune while hovering; RayCastHoverOut and OnGlobalSelect clear it.
            if (Building is Bravator.Core.Domain.BuildingCastle castle)
            {
                MainController.Instance.RuneRenderer.DrawBuildingCastleRune(castle);
            }

            HighlightController.Instance.TurnSelectedEffectOn(this, UiConstants.OutlineLayers.HoverOutlineChannelCode, true,
                outlineColor);
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void RayCastHoverOut()
        {           
            if (Building is Bravator.Core.Domain.BuildingCastle)
            {
                MainController.Instance.RuneRenderer.Clear();
            }

            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnSelect()
        {
        }

        public void OnGlobalDeselect()
        {
            MainController.Instance.WindowController.HideInfoWindow();
            // Clears the selection highlight set in OnGlobalSelect before the subclass hook runs.
            HighlightController.Instance.ClearBuildingSelect();

            OnDeselect();
        }

        protected virtual void OnDeselect()
        {
        }

        #endregion
        #region HoverFromEffect

        /// <summary>
        /// Used by other code to mark this building, for example by a spawn drop processor with a
        /// transparent or BuildingToDestroy colour.
        /// </summary>
        public virtual void TurnAreaEffectOn(Color color)
        {
            foreach (var image in SelectableImages)
            {
                image.TurnAreaEffectOn(color);
            }
        }

        public virtual void TurnAreaEffectOff()
        {
            foreach (var image in SelectableImages)
            {
                image.TurnAreaEffectOff();
            }

            // Restores _defaultColor after the effect, keeping the draft transparency or
            // invisibility alpha.
            ResetColor();
        }
        #endregion

        public virtual void TurnSelectedEffectOn(OutlineChannels channelCode, Color? color,
            int[] additionalCullingMaskLayers = null)
        {
            foreach (var image in SelectableImages)
            {
                // Only the channel and colour reach each image.
                image.TurnSelectedEffectOn(channelCode, color);
            }
        }

        public virtual void TurnSelectedEffectOff()
        {
            foreach (var image in SelectableImages)
            {
                image.TurnSelectedEffectOff();
            }

            ResetColor();
        }
        public virtual void OnBuildingStateChanged(BuildingState oldState)
        {
            // A state change can alter both the sprites and their collider shapes, so both are
            // refreshed.
            UpdateView();
            UpdateCollider();
        }

        protected virtual void UpdateView()
        {
            if (SeasonImages != null)
            {
                foreach (var seasonImage in SeasonImages)
                {
                    seasonImage.UpdateView();
                }
            }
        }

        private void UpdateCollider()
        {
            foreach (var image in SelectableImages)
            {
                // Each image rebuilds its 2D collider for the building's current location.
                image.UpdateCollider2D(Location);
            }
        }

        public void InitCounters()
        {
            // Buildings that do not implement ICounting pass null, and the container then does
            // nothing.
            MainController.Instance.CounterContainer.InitCounters(Building as ICounting, transform);
        }

        /// <summary>
        /// Explicit interface members expose the Unity transform and gameObject through
        /// IGameObject.
        /// </summary>
        Transform Prefabs.Interfaces.IGameObject.transform
        {
            get { return transform; }
        }

        GameObject Prefabs.Interfaces.IGameObject.gameObject
        {
            get { return gameObject; }
        }

        private bool CanSelectObject()
        {
            return Building is not BuildingDraft;
        }

        private void UpdateColorTransparency()
        {
            // Does nothing for buildings that are not IInvisibleEntity.
            var invisibleEntity = Building as IInvisibleEntity;

            if (invisibleEntity != null)
            {
                // The alpha is UiConstants.InvisibleSpriteColorAlpha while invisible and 1
                // otherwise; only the alpha of the stored default changes, and ResetColor applies
                // it.
                float alpha = invisibleEntity.IsInvisible ? UiConstants.InvisibleSpriteColorAlpha : 1f;
                _defaultColor.a = alpha;
                ResetColor();
            }
        }

        public virtual void OnRestored()
        {
        }

        /// <summary>
        /// Stays null when no light sources are assigned; UpdateNightComponent and OnDisable check
        /// for that.
        /// </summary>
        NightLightComponent _nightLightComponent;
        void OnDisable()
        {
            if (_nightLightComponent != null)
            {
                _nightLightComponent.Dispose();
            }
            // Mirrors OnEnable and Init: drafts were never registered or subscribed, so only other
            // buildings are removed and unsubscribed.
            if (Building is not BuildingDraft)
            {
                TooltipsWindowController.Instance.DeleteVictim(this);

                IInvisibleEntity invisibleEntity = Building as IInvisibleEntity;

                if (invisibleEntity != null)
                {
                    invisibleEntity.OnInvisibleChanged -= UpdateColorTransparency;
                }
            }
        }
    }
}
