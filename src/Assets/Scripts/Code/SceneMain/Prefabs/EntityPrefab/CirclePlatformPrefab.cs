/*
 * Draws a circle platform on the road layer: a random biome-specific base sprite, and later a
 * circle image plus one relic tile marker per relic slot. The later parts appear once the domain
 * platform reports its circle created. A prefab starts as a draft tinted by InitDraft and becomes
 * constructed through InitConstructed. That call binds the domain platform, registers the tooltip
 * and subscribes to the circle-created, active-status and relic-installed events, and OnDestroy
 * undoes that binding. The raycast interfaces route hover, selection and spell targeting to the
 * highlight, window and spell strategy code. Outline effects go to the building highlight
 * component.
 */
using System;
using System.Collections.Generic;
using Global;
using Bravator.Core;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Cards;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.Helpers;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Interfaces.DropObjects;
using SceneMain.TooltipInfos;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Utils;
using Utils.Extensions;
using Utils.UtilComponents;

namespace SceneMain.Prefabs
{
    public class CirclePlatformPrefab : EntityPrefab, IRayCastHoverable, IRayCastProvider, ITooltipVictim, IGlobalSelectable, ICastTargetSpellDropObject, IHighlight
    {
        [SerializeField] private SpriteRenderer _circlePlatformImage;
        [SerializeField] private SpriteRenderer _circleImage;
        [SerializeField] private BuildingHighlightComponent _buildingHighlightComponent;

        /// <summary>
        /// Relic tile markers keyed by relic slot Id; created in OnCircleCreated and handed back to
        /// the controller as relics are installed.
        /// </summary>
        private Dictionary<Guid, TileImagePrefab> _relicPlatformTileImagePrefabs;

        private CirclePlatform _circlePlatform;
        private bool _isConstructed;
        private Sprite _circleInactiveSprite;
        private Sprite _circleActiveSprite;

        /// <summary>
        /// Static, so the first instance to wake reads the sprite-name list from the current
        /// mission's biome, and every later instance shares it.
        /// </summary>
        private static string[] _circlePlatformSpriteNames;

        public bool IsConstructed => _isConstructed;
        /// <summary>
        /// Falls back to Point.Center while no platform is bound.
        /// </summary>
        public Point Location => _circlePlatform?.Location ?? Point.Center;

        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;

        /// <summary>
        /// Selectable only once the circle exists; before that, selection gets null from this
        /// provider.
        /// </summary>
        public IGlobalSelectable SelectObject => _circlePlatform?.CircleCreated == true
            ? this
            : null;

        public IRaycastClickable ClickObject => null;
        public IRayCastHoverable HoverObject => this;
        public int SelectPriority => 2;
        /// <summary>
        /// True as soon as a domain platform is bound, separate from the platform's own IsActive.
        /// </summary>
        public bool IsActive => _circlePlatform != null;

        public bool TextUpdateNeeded => false;
        public Vector3 ToolTipPositionOnScreen => default;
        public Vector3 ToolTipVictimPositionOnScreen => default;
        public TooltipInfo[] Tooltips => TooltipInfoFactory.GetObjectTooltip(_circlePlatform).Tooltips;

        private void Awake()
        {
            name = "CirclePlatform";

            _circlePlatformImage.sortingLayerName = "Road";
            _circleImage.sortingLayerName = "Road";

            if (_circlePlatformSpriteNames == null)
            {
                var biome = Core.MissionEnvironment.MissionDataManager.Mission.SubBiome.Biome;
                _circlePlatformSpriteNames = GameDataManager.Instance.UiSettings.CirclePlatformSprites[biome];
            }

            _circlePlatformImage.sprite = GetRandomCirclePlatformSprite();
            // The circle image stays hidden until OnCircleCreated supplies its sprites.
            _circleImage.gameObject.SetActive(false);

            _buildingHighlightComponent.UpdateCollider2D(Location);
        }

        public void InitConstructed(CirclePlatform circlePlatform)
        {
            _isConstructed = true;

            SetColor(UiConstants.Colours.White);
            _circlePlatform = circlePlatform;

            TooltipsWindowController.Instance.RegisterVictim(this);

            circlePlatform.OnCircleCreated += OnCircleCreated;
            circlePlatform.OnCircleActiveStatusChanged += OnCircleActiveStatusChanged;
            circlePlatform.OnRelicInstalledInSlot += OnRelicInstalledInSlot;
        }

        public void InitDraft(bool isTransparentDraft)
        {
            // A constructed platform keeps its white tint; a later draft call cannot make it
            // transparent again.
            if (_isConstructed)
            {
                return;
            }

            SetColor(isTransparentDraft
                ? UiConstants.Colours.WhiteTransparentDraft
                : UiConstants.Colours.White);
        }

        public void OnGlobalSelect()
        {
            // Selection uses the yellow outline channel, while hover uses the hover channel with
            // the not-selectable colour.
            HighlightController.Instance.TurnSelectedEffectOn(this, OutlineChannels.Yellow, false, null);

            MainController.Instance.WindowController.TryShowInfoWindow(_circlePlatform);
        }

        public void OnGlobalDeselect()
        {
            HighlightController.Instance.Clear();

            MainController.Instance.WindowController.HideInfoWindow();
        }

        public void RayCastHoverIn()
        {
            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);

            HighlightController.Instance.TurnSelectedEffectOn(
                this,
                UiConstants.OutlineLayers.HoverOutlineChannelCode,
                true,
                GameDataManager.Instance.UiSettings.OutlineNotSelectableItemColor
            );
        }

        public void RayCastHoverOut()
        {
            // Hover-out only raises the exit event and does not turn the outline off here.
            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        public void TurnAreaEffectOn(Color color)
        {
            _buildingHighlightComponent.TurnAreaEffectOn(color);
        }

        public void TurnAreaEffectOff()
        {
            _buildingHighlightComponent.TurnAreaEffectOff();
        }

        public void TurnSelectedEffectOn(OutlineChannels channelCode, Color? color, int[] additionalCullingMaskLayers = null)
        {
            _buildingHighlightComponent.TurnSelectedEffectOn(channelCode, color);
        }

        public void TurnSelectedEffectOff()
        {
            _buildingHighlightComponent.TurnSelectedEffectOff();
        }

        public IEntity GetSpellTarget(ICardData cardData, MissionCard missionCard)
        {
            // The platform is offered as a spell target only if the card's play strategy accepts
            // it; otherwise there is no target.
            return missionCard.SpellPlayStrategy.CanPlayOnTarget(cardData, _circlePlatform)
                ? _circlePlatform
                : null;
        }

        private void OnCircleCreated()
        {
            // The sprite names come from the domain platform and are resolved through the asset
            // bundle loader once, when the circle appears.
            _circleInactiveSprite = AssetBundleLoader.GetSprite(_circlePlatform.CircleInactiveImage);
            _circleActiveSprite = AssetBundleLoader.GetSprite(_circlePlatform.CircleActiveImage);

            _circleImage.sprite = _circleInactiveSprite;
            _circleImage.gameObject.SetActive(true);

            _relicPlatformTileImagePrefabs = new Dictionary<Guid, TileImagePrefab>();
            // One marker per relic slot, placed at the slot's map position and stored under the
            // slot Id; a duplicate slot Id would make Dictionary.Add throw.
            foreach (var relicSlot in _circlePlatform.RelicSlots)
            {
                var prefab = MainController.Instance.CirclePlatformController.ActivateRelicPlatformTileImagePrefab();
                prefab.transform.position = Map2DHelper.ConvertToMapPoint(relicSlot.Position);
                _relicPlatformTileImagePrefabs.Add(relicSlot.Id, prefab);
            }
        }

        private void OnCircleActiveStatusChanged()
        {
            // Swaps between the two sprites loaded when the circle was created.
            _circleImage.sprite = _circlePlatform.IsActive
                ? _circleActiveSprite
                : _circleInactiveSprite;
        }

        private void OnRelicInstalledInSlot(Guid relicSlotId)
        {
            // Slot Ids without a marker are ignored.
            if (_relicPlatformTileImagePrefabs.TryGetValue(relicSlotId, out var prefab))
            {
                MainController.Instance.CirclePlatformController.DeactivateRelicPlatformTileImagePrefab(prefab);
            }
        }

        private void SetColor(Color color)
        {
            _circlePlatformImage.color = color;
        }

        private static Sprite GetRandomCirclePlatformSprite()
        {
            // Picks a name by random index into the cached list and fetches that sprite from the
            // Road atlas.
            var spriteName = _circlePlatformSpriteNames[RandomHelper.TrueRnd.Next(_circlePlatformSpriteNames.Length)];

            return MainController.Instance.AtlasController.GetAtlas("Road").GetSprite(spriteName);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Only a bound, constructed platform registered the tooltip and the event handlers, so
            // they are removed only in that case.
            if (_circlePlatform != null)
            {
                TooltipsWindowController.Instance.DeleteVictim(this);

                _circlePlatform.OnCircleCreated -= OnCircleCreated;
                _circlePlatform.OnCircleActiveStatusChanged -= OnCircleActiveStatusChanged;
                _circlePlatform.OnRelicInstalledInSlot -= OnRelicInstalledInSlot;
            }
        }
    }
}
