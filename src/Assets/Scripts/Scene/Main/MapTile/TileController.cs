/*
 * Builds a grid of tile prefabs over the whole map coordinate range and layers visual markers on
 * them: suitable-placement highlights, blocked and draft-blocked markers, influence-zone overlays,
 * a shared hover marker and boreal circle drafts. Awake creates the marker containers and the
 * hover object and registers with the mission and UI messengers. Init needs Awake to have run
 * first, since it fills Items and uses the blocked-marker container. After that, messenger
 * callbacks keep blocked markers, the hover marker and settled tiles up to date, and any selection
 * change clears draft markers and single-zone overlays. The _showAllInfluenceZones flag decides
 * whether clearing a single zone view redraws every zone.
 */
using System.Buffers;
using System.Linq;
using System.Collections.Generic;
using SceneMain.Messengers;
using UnityEngine;
using Bravator.Core;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Camps;
using Bravator.Core.Dtos;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Components;
using SceneMain.Containers;
using SceneMain.Prefabs;
using Utils;

namespace SceneMain
{
    public class TileController : MissionMonoBehaviour,
        IOnMissionLocationBlockedConsumer,
        IOnMissionLocationUnblockedConsumer,
        IConsumer<TileHoverInEventArgs, UiEvent>,
        IConsumer<TileHoverOutEventArgs, UiEvent>,
        IConsumer<TileAddedEventArgs, MissionEvent>
    {
        //--------------------MATRIX INITIALIZATION-------------------
        public Dictionary<Point, TilePrefab> Items { get; set; } = new Dictionary<Point, TilePrefab>();

        #region containers

        /// <summary>
        /// Blocked markers are keyed by location so OnLocationUnblocked can deactivate one, while
        /// draft markers are only ever cleared together.
        /// </summary>
        private GameObjectContainerWithId<Point> _blockedIndicatorContainer;
        private GameObjectContainer _draftBlockedIndicatorContainer;

        /// <summary>
        /// Holds the list last passed to SetPotentiallyBlockedLocations, and is null after
        /// clearing.
        /// </summary>
        private List<Point> _draftBlockedLocations;

        private ObjectContainerWithId<Point, InfluenceZonePrefab> _zoneLocationPrefabsContainer;

        #endregion

        /// <summary>
        /// True while every influence zone is drawn; ClearZoneAreaEffect uses it to redraw all
        /// zones after a single-zone view is cleared.
        /// </summary>
        private bool _showAllInfluenceZones;

        private GameObject _tileHover;

        [SerializeField] private Transform _container;

        [SerializeField] private TilePrefab _tilePrefab;
        [SerializeField] private GameObject _blockedIndicatorPrefab;
        [SerializeField] private GameObject _draftBlockedIndicatorPrefab;
        [SerializeField] private InfluenceZonePrefab _zoneLocationPrefab;
        [SerializeField] private GameObject _tileHoverPrefab;

        public readonly LocalSelectObserver<Point, TilePrefab> LocalSelectObserver = new();
        /// <summary>
        /// The color overload of HighlightSuitableLocations stores the caller's set itself, so a
        /// later ClearSuitableLocations empties that same set object.
        /// </summary>
        private HashSet<Point> _suitableLocations = new();
        public HashSet<Point> SuitableLocations => _suitableLocations;
        /// <summary>
        /// Locations that already had a tile at Init; TileAdded events for them are ignored.
        /// </summary>
        private HashSet<Point> _initialLocations = new HashSet<Point>();

        /// <summary>
        /// Accumulates soil-blocked neighbours of tiles added after Init; nothing in this class
        /// removes entries.
        /// </summary>
        public HashSet<Point> NbrSoilBlockedLocations { get; } = new HashSet<Point>();

        /// <summary>
        /// Hover-out hides the marker only when it matches this point, so an out event for the
        /// previous tile arriving after the next in event leaves the new hover visible.
        /// </summary>
        private Point _currentTileHoverLocation;

        public override void Awake()
        {
            base.Awake();

            var thisTransform = transform;
            _blockedIndicatorContainer = new GameObjectContainerWithId<Point>(thisTransform);
            _zoneLocationPrefabsContainer =
                new ObjectContainerWithId<Point, InfluenceZonePrefab>(thisTransform);
            _draftBlockedIndicatorContainer = new GameObjectContainer(thisTransform);

            // A single hover marker is reused for every tile and is moved on each hover-in.
            _tileHover = Instantiate(_tileHoverPrefab, Vector3.zero, Quaternion.identity);
            _tileHover.SetActive(false);

            // Any selection change drops the draft-blocked markers and resets the zone overlays.
            LocalSelectObserver.OnSelectedChanged += LocalSelectObserverOnOnSelectedChanged;

            Core.MissionEnvironment.MissionMessenger.Register<TileAddedEventArgs>(MissionEvent.TileAdded, this);
            UiMessenger.Register<TileHoverInEventArgs>(UiEvent.TileHoverIn, this);
            UiMessenger.Register<TileHoverOutEventArgs>(UiEvent.TileHoverOut, this);
        }

        private void LocalSelectObserverOnOnSelectedChanged()
        {
            ClearPotentiallyBlockedLocations();
            ClearZoneAreaEffect();
        }

        public override void Init()
        {
            base.Init();

            var tiles = Core.MissionEnvironment.MissionDataManager.Tiles;
            var map = Core.MissionEnvironment.MissionDataManager.Mission.Map;

            // Both bounds are inclusive, so the grid is (2*XLength+1) by (2*YLength+1) centred on
            // the origin; XLength 3 and YLength 2 give 7 by 5 = 35 prefabs.
            for (var x = -map.XLength; x <= map.XLength; x++)
            {
                for (var y = -map.YLength; y <= map.YLength; y++)
                {
                    var location = new Point(x, y);

                    var tilePrefab = Instantiate(_tilePrefab, location.ConvertToMapPoint(),
                        Quaternion.identity);
                    // Passing false keeps the computed map position as the local position under
                    // _container.
                    tilePrefab.transform.SetParent(_container, false);

                    if (tiles.ContainsKey(location))
                    {
                        var tile = tiles[location];
                        tilePrefab.InitWithTile(location, tile);
                        _initialLocations.Add(location);
                    }
                    else
                    {
                        tilePrefab.Init(location);
                    }

                    // Dictionary.Add throws on a duplicate key, so running Init again without
                    // clearing Items fails here.
                    Items.Add(location, tilePrefab);
                }
            }

            // Marks locations that were already blocked at Init; later blocks arrive through
            // OnLocationBlocked.
            foreach (var location in Core.MissionEnvironment.BlockedLocationService.BlockedLocations)
            {
                AddBlockedIndicator(location);
            }
        }

        /// <summary>
        /// Every point in the set must be in Items, because the indexer throws for off-map points.
        /// </summary>
        public void HighlightSuitableLocations(HashSet<Point> suitableLocations, Color color)
        {
            ClearSuitableLocations();

            _suitableLocations = suitableLocations;

            foreach (var location in _suitableLocations)
            {
                Items[location].Suitable.color = color;
                Items[location].TurnSuitableOn();
            }
        }

        /// <summary>
        /// Unlike the color overload, this skips off-map locations and adds into the existing set
        /// after it has been cleared.
        /// </summary>
        public void HighlightSuitableLocations(CampMoveLocation[] suitableLocations)
        {
            ClearSuitableLocations();

            foreach (var location in suitableLocations)
            {
                if (Items.TryGetValue(location.Location, out var tilePrefab))
                {
                    tilePrefab.TurnSuitableOnForCampMove(location);
                    _suitableLocations.Add(location.Location);
                }
            }
        }

        public void ClearSuitableLocations()
        {
            // Clears the selection before removing the highlights, so no selected tile is left
            // outside the highlighted set.
            LocalSelectObserver.ClearSelection();

            foreach (var location in _suitableLocations)
            {
                Items[location].TurnSuitableOff();
            }

            _suitableLocations.Clear();
        }

        public void ShowAllInfluenceZones()
        {
            // Returns early so repeated calls do not redraw overlays that are already shown.
            if (_showAllInfluenceZones)
            {
                return;
            }

            _showAllInfluenceZones = true;

            ShowAllInfluenceZonesInner();
        }

        private void ShowAllInfluenceZonesInner()
        {
            foreach (var areaEffectLocations in Core.MissionEnvironment.MissionDataManager.InfluenceZones.Items)
            {
                ShowInfluenceZoneInner(areaEffectLocations);
            }
        }

        public void ShowInfluenceZone(Point location)
        {
            var areaEffectLocations = Core.MissionEnvironment.MissionDataManager.InfluenceZones.GetZoneByLocation(location);

            ShowInfluenceZone(areaEffectLocations);
        }

        public void ShowInfluenceZone(HashSet<Point> areaEffectLocations)
        {
            // When all zones are showing, they are wiped so only the requested zone is visible.
            // The flag stays true, so ClearZoneAreaEffect can restore the full set.
            if (_showAllInfluenceZones)
            {
                _zoneLocationPrefabsContainer.Clear();
                TileBorderController.Instance.ClearAllZoneAreaBorders();
            }

            ShowInfluenceZoneInner(areaEffectLocations);
        }

        private void ShowInfluenceZoneInner(HashSet<Point> areaEffectLocations)
        {
            foreach (var location in areaEffectLocations)
            {
                if (Items.TryGetValue(location, out var tilePrefab))
                {
                    // The factory lambda is called when the container needs a new overlay, which
                    // is parented to the tile's transform; UpdateView then refreshes it.
                    _zoneLocationPrefabsContainer.ActivateItem(location,
                            () => Instantiate(_zoneLocationPrefab, Vector3.zero, Quaternion.identity),
                            tilePrefab.transform)
                        .UpdateView();
                }
            }

            TileBorderController.Instance.ShowZoneAreaBorder(areaEffectLocations);
        }

        public void ClearZone()
        {
            // Acts only in show-all mode. A single zone shown while the flag is false is left in
            // place; ClearZoneAreaEffect removes that.
            if (!_showAllInfluenceZones)
            {
                return;
            }

            _showAllInfluenceZones = false;

            _zoneLocationPrefabsContainer.Clear();
            TileBorderController.Instance.ClearAllZoneAreaBorders();
        }

        public void ClearZoneAreaEffect()
        {
            _zoneLocationPrefabsContainer.Clear();
            TileBorderController.Instance.ClearAllZoneAreaBorders();
            // After the clear, the full set is redrawn when show-all mode is on, which returns the
            // view to its baseline.
            if (_showAllInfluenceZones)
            {
                ShowAllInfluenceZonesInner();
            }
        }

        public TilePrefab GetCurrentDraftTilePrefab()
        {
            // SelectedId is nullable, and the method returns null when nothing is selected or the
            // selected key is not on the map.
            var key = LocalSelectObserver?.SelectedId;
            if (!key.HasValue || !Items.ContainsKey(key.Value))
            {
                return null;
            }

            return Items[key.Value];
        }

        public void SetPotentiallyBlockedLocations(
            List<Point> draftBlockedLocations)
        {
            // Clearing first keeps markers from piling up across calls; a null argument logs an
            // error and leaves no draft markers shown.
            ClearPotentiallyBlockedLocations();

            if (draftBlockedLocations == null)
            {
                Debug.LogError("SetPotentiallyBlockedLocations called with NULL draftBlockedLocations parameter!");
                return;
            }

            _draftBlockedLocations = draftBlockedLocations;

            foreach (var draftBlockedLocation in _draftBlockedLocations)
            {
                // Draft locations off the map are skipped without a marker.
                if (Items.TryGetValue(draftBlockedLocation, out var tilePrefab))
                {
                    _draftBlockedIndicatorContainer.ActivateItem(() => Instantiate(_draftBlockedIndicatorPrefab, Vector3.zero, Quaternion.identity),
                        tilePrefab.transform);
                }
            }
        }

        public void ClearPotentiallyBlockedLocations()
        {
            _draftBlockedLocations = null;
            _draftBlockedIndicatorContainer.Clear();
        }

        public void OnLocationBlocked(Point location)
        {
            AddBlockedIndicator(location);
        }

        private void AddBlockedIndicator(Point location)
        {
            TilePrefab tilePrefab;
            // An off-map location surfaces as KeyNotFoundException, which is logged, and no marker
            // is added.
            try
            {
                tilePrefab = Items[location];
            }
            catch (KeyNotFoundException)
            {
                Debug.LogError($"Unable to block location as TilePrefab {location} not found!");
                return;
            }

            _blockedIndicatorContainer.ActivateItem(location,
                () => Instantiate(_blockedIndicatorPrefab, Vector3.zero, Quaternion.identity),
                tilePrefab.transform);
        }

        public void OnLocationUnblocked(Point location)
        {
            _blockedIndicatorContainer.DeactivateItem(location);
        }

        public void Consume(TileHoverInEventArgs eventArgs)
        {
            var point = eventArgs.TilePrefab.Location;
            _currentTileHoverLocation = point;
            // Moves the shared marker to the hovered tile's map position before showing it.
            _tileHover.transform.localPosition = point.ConvertToMapPoint();
            _tileHover.SetActive(true);
        }

        public void Consume(TileHoverOutEventArgs eventArgs)
        {
            var point = eventArgs.TilePrefab.Location;
            if (_currentTileHoverLocation == point)
            {
                _tileHover.SetActive(false);
            }
            
        }

        /// <summary>
        /// Rented from the shared pool between ShowBorealCircleDrafts and HideBorealCircleDrafts;
        /// null when no circle draft is shown.
        /// </summary>
        private Point[] _circleLocations;

        public void ShowBorealCircleDrafts(Point borealBuildingLocation, bool isValidPlacement)
        {
            // ArrayPool may return a longer array, so only the first four slots, which
            // GetBorealCircleLocations fills, are read.
            _circleLocations = ArrayPool<Point>.Shared.Rent(4);
            borealBuildingLocation.GetBorealCircleLocations(_circleLocations);

            for (int i = 0; i < 4; i++)
            {
                var location = _circleLocations[i];
                // The platform controller receives the inverted flag, while each tile receives
                // isValidPlacement as given.
                MainController.Instance.CirclePlatformController.ShowBorealCircleDraft(location, !isValidPlacement);
                if (Items.TryGetValue(location, out var tilePrefab))
                    tilePrefab.CircleDraftOn(isValidPlacement);
            }
        }

        public void HideBorealCircleDrafts(Point location)
        {
            // Does nothing when no draft is shown. After returning the array and nulling the
            // field, a second call is a no-op.
            if (_circleLocations != null)
            {
                for (int i = 0; i < 4; i++)
                {
                    var loc = _circleLocations[i];
                    MainController.Instance.CirclePlatformController.HideBorealCircleDraft(loc);
                    if (Items.TryGetValue(loc, out var tilePrefab))
                        tilePrefab.CircleDraftOff();
                }

                ArrayPool<Point>.Shared.Return(_circleLocations);
                _circleLocations = null;
            }
        }

        public void Consume(TileAddedEventArgs eventArgs)
        {
            var tile = eventArgs.Tile;
            var location = tile.Location;
            // Tiles present at Init are already set up by InitWithTile.
            if (_initialLocations.Contains(location))
            {
                return;
            }

            var neighbours = location.GetNeighboursHashSet();
            // Keeps only the neighbours that the soil service reports as blocked before merging
            // them into NbrSoilBlockedLocations.
            neighbours.IntersectWith(Core.MissionEnvironment.SoilService.BlockedLocations);
            NbrSoilBlockedLocations.UnionWith(neighbours);

            // Throws if the added tile lies outside the grid built in Init.
            Items[location].Settle(tile);
        }
    }
}
