/*
 * Presents a castle on the map as one selectable, hoverable, tooltip-bearing unit whose visuals
 * are spread over separate tower and castle-part prefabs. Selection and hover drive the shared
 * highlight, rune, crown and window controllers. Hover also shows damage bars on every related
 * prefab. EnsureCacheIsReady finds those prefabs by scanning the tower and castle controllers,
 * then rebuilds the cached lists and counts. Hover-in and the two effect-on methods rebuild the
 * cache. Hover-out and the effect-off methods reuse whatever the last rebuild found, so an off
 * call acts on the prefabs matched by the preceding on call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Enums;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using SceneMain.TooltipInfos;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.GameData;
using ColorExtensions = Extensions.ColorExtensions;

namespace SceneMain.Prefabs
{
    public class CastlePrefab : BaseEntity, IGlobalSelectable, IRayCastHoverable, ITooltipVictim, IHighlight
    {
        public event EventHandler<EventArgs> OnMouseEnterEvent;
        public event EventHandler<EventArgs> OnMouseExitEvent;

        private readonly Castle _castle;
        /// <summary>
        /// Towers and castle parts whose owning castle Id matches this castle, with their counts;
        /// each EnsureCacheIsReady call replaces them wholesale.
        /// </summary>
        private List<TowerPrefab> _towersCache;
        private int _towersCountCache;
        private List<BaseCastlePart2DPrefab> _castlePartsCache;
        private int _castlePartsCountCache;

        public CastlePrefab(Castle castle)
        {
            _castle = castle;
            // Registered once at construction; the tooltip controller then reads Tooltips, which
            // is built fresh from the castle on every read.
            TooltipsWindowController.Instance.RegisterVictim(this);
        }

        public bool TextUpdateNeeded => true;

        public UnityEngine.Vector3 ToolTipPositionOnScreen { get; }
        public TooltipInfo[] Tooltips => TooltipInfoFactory.GetObjectTooltip(_castle).Tooltips;

        public UnityEngine.Vector3 ToolTipVictimPositionOnScreen { get; }

        public void OnGlobalSelect()
        {
            MainController.Instance.RuneRenderer.Clear();

            HighlightController.Instance.ClearColoredItems();
            HighlightController.Instance.HighlightCastleSelect(_castle);
            // The crown is shown only if at least one castle part carries the MainBuilding tag.
            if (_castle.CastleParts.Any(x => x.Tags.Contains("MainBuilding")))
            {
                MainController.Instance.BuildingController.ShowMainBuildingCrown(_castle.CentralPosition);
            }

            MainController.Instance.WindowController.TryShowInfoWindow(_castle);
        }

        public void OnGlobalDeselect()
        {
            HighlightController.Instance.Clear();
            MainController.Instance.BuildingController.HideMainBuildingCrown();

            MainController.Instance.WindowController.HideInfoWindow();
        }

        public void RayCastHoverIn()
        {
            MainController.Instance.RuneRenderer.DrawCastleRune(_castle);

            HighlightController.Instance.ChangeCastleColor(_castle, UiConstants.Colours.UnfinishedCastle);
            HighlightController.Instance.HighlightOutlineCastle(_castle
                , UiConstants.OutlineLayers.HoverOutlineChannelCode
                , true
                , GameDataManager.Instance.UiSettings.OutlineSelectableItemColor
            );

            // Rebuilt on every hover, so towers or parts added since the last scan also show their
            // bars.
            EnsureCacheIsReady();

            foreach (var tower in _towersCache)
            {
                tower.TowerDamageView.ShowBars();
            }

            foreach (var castlePart in _castlePartsCache)
            {
                castlePart.BuildingDamageView.ShowBars();
            }

            OnMouseEnterEvent?.Invoke(this, EventArgs.Empty);
        }

        public void RayCastHoverOut()
        {
            MainController.Instance.RuneRenderer.Clear();
            HighlightController.Instance.ClearColoredItems();

            // Uses the lists from the last rebuild, normally the matching hover-in, so the bars
            // hidden here are the ones shown then.
            foreach (var tower in _towersCache)
            {
                tower.TowerDamageView.HideBars(true);
            }

            foreach (var castlePart in _castlePartsCache)
            {
                castlePart.BuildingDamageView.HideBars(true);
            }

            OnMouseExitEvent?.Invoke(this, EventArgs.Empty);
        }

        public bool CanHover()
        {
            var selectedInstanceData = GlobalSelectObserver.GetCurrentSelectedInstanceItem();
            // Hover is refused while this castle itself or any of its towers is the current global
            // selection. No selection, or a selection without an Id, allows hover.
            if (selectedInstanceData?.Id != null && (selectedInstanceData.Id == Id || _castle.Towers.Select(x => x.Id).Contains(selectedInstanceData.Id)))
            {
                return false;
            }

            return true;
        }

        public void ReplaceAllTowers(string towerCode)
        {
            _castle.ReplaceAllTowers(towerCode);
        }

        public void ReplaceAllTowersHoverIn(string towerCode)
        {
            foreach (var item in _castle.Towers)
            {
                // Each tower's prefab is looked up by tower Id in the tower controller; hover-out
                // undoes the preview tower by tower in the same way.
                MainController.Instance.TowerController.Towers[item.Id].ReplaceTowerHoverIn(towerCode);
            }
        }

        public void ReplaceAllTowersHoverOut()
        {
            foreach (var item in _castle.Towers)
            {
                MainController.Instance.TowerController.Towers[item.Id].ReplaceTowerHoverOut();
            }
        }

        public void TurnAreaEffectOn(UnityEngine.Color color)
        {
            EnsureCacheIsReady();

            for (int i = 0; i < _towersCountCache; i++)
            {
                _towersCache[i].TurnAreaEffectOn(color);
            }
            
            for (int i = 0; i < _castlePartsCountCache; i++)
            {
                _castlePartsCache[i].TurnAreaEffectOn(color);
            }
        }

        public void TurnAreaEffectOff()
        {
            // Before any on call the counts are still 0, so the off methods then do nothing.
            for (int i = 0; i < _towersCountCache; i++)
            {
                _towersCache[i].TurnAreaEffectOff();
            }

            for (int i = 0; i < _castlePartsCountCache; i++)
            {
                _castlePartsCache[i].TurnAreaEffectOff();
            }
        }

        public void TurnSelectedEffectOn(
            OutlineChannels channelCode
            , UnityEngine.Color? color
            , int[] additionalCullingMaskLayers = null
        )
        {
            EnsureCacheIsReady();

            for (int i = 0; i < _towersCountCache; i++)
            {
                _towersCache[i].TurnSelectedEffectOn(channelCode, color, null);
            }

            for (int i = 0; i < _castlePartsCountCache; i++)
            {
                _castlePartsCache[i].TurnSelectedEffectOn(channelCode, color, null);
            }
        }

        public void TurnSelectedEffectOff()
        {
            for (int i = 0; i < _towersCountCache; i++)
            {
                _towersCache[i].TurnSelectedEffectOff();
            }

            for (int i = 0; i < _castlePartsCountCache; i++)
            {
                _castlePartsCache[i].TurnSelectedEffectOff();
            }
        }

        private void EnsureCacheIsReady()
        {
            // Scans every tower prefab in the controller, not only this castle's, so the cost
            // grows with the total tower count on the map.
            _towersCache = new List<TowerPrefab>();

            foreach (var (_, towerPrefab) in MainController.Instance.TowerController.Towers)
            {
                if (towerPrefab.Tower.Castle.Id == _castle.Id)
                {
                    _towersCache.Add(towerPrefab);
                }
            }
            _towersCountCache = _towersCache.Count;

            _castlePartsCache = new List<BaseCastlePart2DPrefab>();
            foreach (var (_, castlePartPrefab) in MainController.Instance.CastleController.CastleParts2D)
            {
                // The property pattern skips parts without a structure instead of dereferencing
                // them.
                if (castlePartPrefab.CastlePart.Structure is { } structure
                    && structure.Id == _castle.Id
                )
                {
                    _castlePartsCache.Add(castlePartPrefab);
                }
            }
            _castlePartsCountCache = _castlePartsCache.Count;
        }
    }
}
