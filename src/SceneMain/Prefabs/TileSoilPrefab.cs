/*
 * Shows a soil tile's sprite and switches between a dark and a light sprite. The light sprite is
 * used when the mission tile at this location is not neutral, or when the local selection is a
 * draft tile on the same location. Init reads the initial state, subscribes to selection changes
 * and TileAdded messages, and registers tooltips; Dispose undoes these and removes the obstacle.
 * Both Consume and OnSelectedTileChanged funnel into UpdateImage. Hover and highlight calls are
 * passed on to the child BuildingHighlightComponents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SceneMain.Components;
using SceneMain.InputActions.Analyzers;
using SceneMain.Messengers;
using SceneMain.UI.ViewControllers;
using Core;
using Core.ContentManagers;
using Bravator.Core;
using SceneMain.Prefabs.Interfaces;
using Global;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Extensions;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using UnityEngine;
using Utils.UtilComponents;


namespace SceneMain.Prefabs
{
    public class TileSoilPrefab : EntityPrefab, ITooltipVictim, IRayCastHoverable, IHighlight,
        IConsumer<TileAddedEventArgs, MissionEvent>, IDisposableConsumer
    {
        public event EventHandler<System.EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;
        private GameObject _wall;

        private TileSoil _tileSoil;

        private Sprite _darkSprite;
        private Sprite _lightSprite;

        private bool _isNeutral;
        private bool _isDraftMode;
        /// <summary>
        /// Child highlight components, including inactive ones. The lookup runs on first use
        /// instead of in the constructor, and the list is cached after that, so children added
        /// later are not included.
        /// </summary>
        private readonly Lazy<List<BuildingHighlightComponent>> _selectableImages;

        [SerializeField]
        private SpriteRenderer _image;
        /// <summary>
        /// Image position as authored, captured in Init. UpdateImage offsets from it each time, so
        /// shifts never accumulate, and Dispose puts it back.
        /// </summary>
        private Vector3 _prefabImageLocalPosition;

        public bool TextUpdateNeeded => false;
        public Vector3 ToolTipPositionOnScreen { get; }
        public Vector3 ToolTipVictimPositionOnScreen => transform.position;
        public TooltipInfo[] Tooltips { get; private set; }
        public IGlobalSelectable SelectObject => null;
        public IRaycastClickable ClickObject => null;
        /// <summary>
        /// With no tooltips the tile reports no hover target, so the raycast hover does nothing for
        /// it.
        /// </summary>
        public IRayCastHoverable HoverObject => HasTooltips() ? this : null;
        public int SelectPriority => 1;
        public bool IsActive => !MainController.Instance.MovableCampSelected;

        public TileSoilPrefab()
        {
            _selectableImages = new Lazy<List<BuildingHighlightComponent>>(() =>
                gameObject
                    .GetComponentsInChildren<BuildingHighlightComponent>(true).ToList());
        }

        public void Init(TileSoil tileSoil, Sprite darkImage, Sprite lightImage)
        {
            _tileSoil = tileSoil;
            _darkSprite = darkImage;
            _lightSprite = lightImage;

            if (tileSoil.Obstacle != null)
            {
                var wallPoint = MapHelper.ConvertToMapPoint(tileSoil.Location);
                var wallRotation = tileSoil.Obstacle.Rotation.GetQuaternion();
                _wall = MainController.Instance.BuildingController.InstantiateObstacle(tileSoil.Obstacle.PrefabName,
                    wallRotation, wallPoint, BuildingType.Soil);
            }

            // A location missing from the mission tile table counts as neutral, so the tile starts
            // with the dark sprite.
            if (MissionEnvironment.MissionDataManager.Tiles.TryGetValue(_tileSoil.Location,
                    out var tile))
            {
                _isNeutral = tile.IsNeutral;
            }
            else
            {
                _isNeutral = true;
            }

            MainController.Instance.TileController.LocalSelectObserver.OnSelectedChanged +=
                OnSelectedTileChanged;

            // With an empty description, Tooltips stays null: the tile is not registered,
            // HoverObject is null and UpdateImage disables the colliders.
            if (!string.IsNullOrEmpty(tileSoil.DescriptionTranslation))
            {
                Tooltips = new[]
                {
                    new TooltipInfo(tileSoil.TitleTranslation.TryTranslate(),
                        tileSoil.DescriptionTranslation.Translate(), false)
                };
                TooltipsWindowController.Instance.RegisterVictim(this);
            }

            // Must run before UpdateImage, which moves the image; reading the position afterwards
            // would capture an already shifted origin.
            _prefabImageLocalPosition = _image.transform.localPosition;
            UpdateImage();
            
            MissionEnvironment.MissionMessenger.Register(MissionEvent.TileAdded, this);
        }

        public void RayCastHoverIn()
        {
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
            // SelectObject is always null on this class, so the not-selectable outline colour is
            // the one used.
            Color color = SelectObject != null
                ? GameDataManager.Instance.UiSettings.OutlineSelectableItemColor
                : GameDataManager.Instance.UiSettings.OutlineNotSelectableItemColor;

            HighlightController.Instance.TurnSelectedEffectOn(this,
                UiConstants.OutlineLayers.HoverOutlineChannelCode, true, color);
        }

        public void RayCastHoverOut()
        {
            HighlightController.Instance.ClearHoverItems();
            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        public void TurnAreaEffectOn(Color color)
        {
            foreach (var buildingHighlightComponent in _selectableImages.Value)
                buildingHighlightComponent.TurnAreaEffectOn(color);
        }

        public void TurnAreaEffectOff()
        {
            foreach (var buildingHighlightComponent in _selectableImages.Value)
                buildingHighlightComponent.TurnAreaEffectOff();
        }

        public void TurnSelectedEffectOn(OutlineChannels channelCode, Color? color,
            int[] additionalCullingMaskLayers = null)
        {
            foreach (var buildingHighlightComponent in _selectableImages.Value)
                buildingHighlightComponent.TurnSelectedEffectOn(channelCode, color);
        }

        public void TurnSelectedEffectOff()
        {
            foreach (var buildingHighlightComponent in _selectableImages.Value)
                buildingHighlightComponent.TurnSelectedEffectOff();
        }

        public void Consume(TileAddedEventArgs eventArgs)
        {
            var tile = eventArgs.Tile;

            // Reacts only to the tile at its own location and only when neutrality actually
            // changes. AvoidPlayerTile soils keep the neutrality read in Init.
            if (!_tileSoil.AvoidPlayerTile &&
                tile.Location == _tileSoil.Location &&
                tile.IsNeutral != _isNeutral)
            {
                _isNeutral = tile.IsNeutral;
                UpdateImage();
            }
        }

        private bool HasTooltips()
        {
            return Tooltips != null;
        }

        private void OnSelectedTileChanged()
        {
            // Tiles that are not neutral already show the light sprite, so draft selection has no
            // visible effect and is ignored.
            if (!_isNeutral)
            {
                return;
            }

            var selectedTilePrefab = MainController.Instance.TileController.LocalSelectObserver.SelectedItem;

            // Draft mode is entered only when the selected tile sits on this location and is in
            // Draft state. The early return keeps the exit branch below from undoing it in the
            // same call.
            if (selectedTilePrefab != null
                && selectedTilePrefab.Location == _tileSoil.Location
                && selectedTilePrefab.CurrentState == TilePrefab.State.Draft
                && !_isDraftMode)
            {
                _isDraftMode = true;
                UpdateImage();
                return;
            }

            // Any other selection change, including clearing the selection, leaves draft mode and
            // restores the dark sprite.
            if (_isDraftMode)
            {
                _isDraftMode = false;
                UpdateImage();
            }
        }

        private void UpdateImage()
        {
            // Neutral and not in draft gives the dark sprite. Draft on a neutral tile, or any
            // non-neutral tile, gives the light sprite.
            var sprite = (_isDraftMode || !_isNeutral) ? _lightSprite : _darkSprite;
            if (sprite == null)
            {
                // A missing sprite only logs a warning. The current sprite and position stay as
                // they are, but the colliders below are still refreshed.
                Debug.LogWarning(
                    $"Can't find TileSoil image for _isNeutral={_isNeutral}, _isDraftMode={_isDraftMode}, Code={_tileSoil.SoilCode}, FillType={_tileSoil.SoilFillType}, Location={_tileSoil.Location}");
            }
            else
            {
                _image.sprite = sprite;
                _image.sortingLayerName = _tileSoil.SortingLayerName;
                _image.sortingOrder = _tileSoil.SortingOrder;

                var imageTransform = _image.transform;

                var currentScale = imageTransform.localScale;
                // The shift scales with how far the sprite's pivot lies from its centre. For
                // example, a pivot at x = 32 on a 64-wide rect gives 32/64 - 0.5 = 0, so there is
                // no shift. A pivot at x = 64 gives 0.5 × pixelsPerUnit × scale.x × the factor.
                var pivotX = sprite.pivot.x;
                var shiftX = (pivotX / sprite.rect.width - 0.5f) * sprite.pixelsPerUnit * currentScale.x * 
                             0.00642f;
                var pivotY = sprite.pivot.y;
                var shiftY = (pivotY / sprite.rect.height - 0.5f) * sprite.pixelsPerUnit * currentScale.y * 
                             0.00828f;

                imageTransform.localPosition =
                    new Vector2(_prefabImageLocalPosition.x + shiftX, _prefabImageLocalPosition.y + shiftY);
            }

            // Colliders follow the tooltip rule: they are placed on the tile location only when
            // there is something to show on hover.
            if (HasTooltips())
            {
                foreach (var buildingHighlightComponent in _selectableImages.Value)
                {
                    buildingHighlightComponent.UpdateCollider2D(_tileSoil.Location);
                }
            }
            else
            {
                foreach (var buildingHighlightComponent in _selectableImages.Value)
                {
                    buildingHighlightComponent.DisableCollider2D();
                }
            }
        }

        public void Dispose()
        {
            if (_wall != null)
            {
                // Deactivating first hides the obstacle at once, because Unity's Destroy takes
                // effect at the end of the frame.
                _wall.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(_wall);
            }

            MainController.Instance.TileController.LocalSelectObserver.OnSelectedChanged -=
                OnSelectedTileChanged;

            // Unsubscribing here stops Consume and OnSelectedTileChanged from touching this prefab
            // after disposal.
            MissionEnvironment.MissionMessenger.Remove(MissionEvent.TileAdded, this);
            _image.transform.localPosition = _prefabImageLocalPosition;
            TooltipsWindowController.Instance.DeleteVictim(this);
        }
    }
}
