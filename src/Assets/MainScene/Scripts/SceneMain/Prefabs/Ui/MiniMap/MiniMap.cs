/*
 * Builds a circular mini-map of the mission and keeps it current. At mission init it creates a
 * view for each live map square or wave spawn location and one for each vault, then marks squares
 * where nearby wave parts will appear. When a wave part spawns on a marked square, the marker is
 * dropped, the square is refreshed, markers for the next nearby waves are added and a head marker
 * starts following the wave. Tile-added events refresh the matching square and can widen the
 * visible radius, which rescales every registered entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SceneMain.Components;
using SceneMain.Messengers;
using UnityEngine;
using UnityEngine.UI;
using Bravator.Core.Common;
using Bravator.Core.Domain;
using Bravator.Core.GameData;
using Utils;
using Object = UnityEngine.Object;

namespace SceneMain.Prefabs.Ui.MiniMap
{
    public class MiniMap : MissionMonoBehaviour, Bravator.Core.Domain.Messengers.MissionConsumers.IOnMissionInitConsumer, Bravator.Core.Domain.Messengers.MissionConsumers.IOnMissionWavePartSpawnedConsumer, Bravator.Core.Domain.Messengers.IConsumer<Bravator.Core.Domain.EventArguments.TileAddedEventArgs, Bravator.Core.GameData.Enums.MissionEvent>
    {
        /// <summary>
        /// Every view that must be re-laid out when the tile size changes. Because this is a set,
        /// re-adding a pooled marker does not register it twice.
        /// </summary>
        private HashSet<IMiniMapEntity> _miniMapEntities = new HashSet<IMiniMapEntity>();
        /// <summary>
        /// Holds one tile view per map square, filled once by InitMap. Other methods index it
        /// directly and expect the square to exist.
        /// </summary>
        private Dictionary<Point, MiniMapTile> _currentMap = new Dictionary<Point, MiniMapTile>();
        /// <summary>
        /// Spawn-place markers currently shown, keyed by square. DeactivateMiniMapObject removes
        /// entries and moves them to _freeSpawnPlaces, where CreateSpawnPlace reuses them.
        /// </summary>
        private Dictionary<Point, MiniMapSpawnPlace> _currentSpawnPlaces = new Dictionary<Point, MiniMapSpawnPlace>();
        private List<MiniMapBravatorHead> _currentHeads = new List<MiniMapBravatorHead>();
        private List<MiniMapSpawnPlace> _freeSpawnPlaces = new List<MiniMapSpawnPlace>();

        [SerializeField] private MiniMapTile TilePrefab;
        [SerializeField] private MiniMapSpawnPlace SpawnPlacePrefab;
        [SerializeField] private MiniMapBravatorHead BravatorHeadPrefab;
        [SerializeField] private MiniMapVault VaultPrefab;
        [SerializeField] private Image MapMask;
        [SerializeField] private Transform TilesContainer;
        [SerializeField] private Transform WavesItemsContainer;
        [SerializeField] private int _showRadius = 3;
        public float MapIndicatorsSize;

        /// <summary>
        /// Side of one square in mask units: the mask width split across the 1 + 2 * ShowRadius
        /// squares of the visible diameter, scaled by 1.67. With a 300-wide mask and radius 3 this
        /// is 300 / 7 * 1.67 ≈ 71.6.
        /// </summary>
        private float _tileSize =>
            MapMask.rectTransform.sizeDelta.x / (1 + 2 * ShowRadius) * 1.67f;

        public int ShowRadius
        {
            get => _showRadius;
            // Only a real change rescales the map, since UpdateMiniMapSize walks every entity.
            private set
            {
                if (_showRadius != value)
                {
                    _showRadius = value;
                    UpdateMiniMapSize();
                }
            }
        }

		public int WavePartSpawnedCallPriority => 10;
		
		public override void Awake()
        {
            base.Awake();
            Core.MissionEnvironment.MissionMessenger.Register(Bravator.Core.GameData.Enums.MissionEvent.TileAdded, this);
        }

        /// <summary>
        /// Acts only when a marker stands on the wave's square. It hides the marker, restores the
        /// square view, lets the next nearby waves get markers and starts a head marker for the
        /// spawned wave.
        /// </summary>
        public void OnMissionWavePartSpawned(WavePart wave)
        {
            if (_currentSpawnPlaces.ContainsKey(wave.Location))
            {
                _currentSpawnPlaces[wave.Location].Deactivate();
                UpdatePoint(wave.Location);
                TryCreateNearWaveSpawnPlaces();
                CreateBravatorHead(wave);
            }
        }

        public void OnMissionInit()
        {
            InitMap();
            // InitMap must run first, because marking a spawn place indexes _currentMap by the
            // wave's location.
            TryCreateNearWaveSpawnPlaces();
        }
        
        /// <summary>
        /// OnUsed handler shared by pooled markers. Spawn places leave the active lookup and go
        /// back to the free pool; any other GameObject sender is just hidden.
        /// </summary>
        private void DeactivateMiniMapObject(object sender, EventArgs e)
        {
            MiniMapSpawnPlace sp = sender as MiniMapSpawnPlace;
            if (sp != null)
            {
                _currentSpawnPlaces.Remove(sp.Location);
                _freeSpawnPlaces.Add(sp);
                sp.gameObject.SetActive(false);
            }
            else if (sender is GameObject gameObject) 
                gameObject.SetActive(false);
        }
        
        private void CreateBravatorHead(WavePart wavePart)
        {
            MiniMapBravatorHead bravatorHead;
            // Reuses the first hidden head. Only when all heads are active is a new one
            // instantiated, subscribed to OnUsed and registered for resizing.
            if (_currentHeads.Any(x => !x.gameObject.activeSelf))
            {
                bravatorHead = _currentHeads.First(x => !x.gameObject.activeSelf);
            }
            else
            {
                bravatorHead = Instantiate(BravatorHeadPrefab, WavesItemsContainer);
                bravatorHead.OnUsed += DeactivateMiniMapObject;
                _currentHeads.Add(bravatorHead);
                _miniMapEntities.Add(bravatorHead);
            }
            bravatorHead.Init(wavePart.Location, wavePart, MapIndicatorsSize, _tileSize, MapMask.rectTransform.sizeDelta.x,ShowRadius);
        }
        
        private void TryCreateNearWaveSpawnPlaces()
        {
            var nearWavesPoint = Core.MissionEnvironment.WaveService.GetNearWaveParts();
            if (nearWavesPoint == null)
                return;
            foreach (var wavePart in nearWavesPoint)
            {
                // A square gets a new marker when it has none or its marker is hidden. The tile
                // view is then switched to its spawn-place look.
                if (!_currentSpawnPlaces.ContainsKey(wavePart.Location) || (_currentSpawnPlaces.ContainsKey(wavePart.Location) && !_currentSpawnPlaces[wavePart.Location].gameObject.activeSelf))
                {
                    CreateSpawnPlace(wavePart);
                    _currentMap[wavePart.Location].UpdateToSpawnPlace();
                }
            }
        }

        private void CreateSpawnPlace(WavePart wavePart)
        {
            MiniMapSpawnPlace waveIndicator;
            // Unity's bool conversion treats a missing or destroyed object as false, so that case
            // falls through to instantiating. Pooled markers keep their OnUsed subscription, so
            // only new ones are subscribed.
            var freeIndicator = _freeSpawnPlaces.FirstOrDefault();
            if (freeIndicator)
            {
                waveIndicator = freeIndicator;
                _freeSpawnPlaces.Remove(waveIndicator);
            }
            else
            {
                waveIndicator = Object.Instantiate(SpawnPlacePrefab, WavesItemsContainer);
                waveIndicator.OnUsed += DeactivateMiniMapObject;
            }
            
            waveIndicator.Init(wavePart.Location, wavePart,MapIndicatorsSize, _tileSize, MapMask.rectTransform.sizeDelta.x, ShowRadius);
            _currentSpawnPlaces.Add(wavePart.Location, waveIndicator);
            _miniMapEntities.Add(waveIndicator);
        }
        
        /// <summary>
        /// Re-initialises an existing square from the current tile data, passing null when no tile
        /// is recorded there. Squares not on the map are ignored.
        /// </summary>
        private void UpdatePoint(Point point)
        {
            if (_currentMap.ContainsKey(point))
            {
                Tile t = null;
                if (Core.MissionEnvironment.MissionDataManager.Tiles.ContainsKey(point))
                    t = Core.MissionEnvironment.MissionDataManager.Tiles[point];
                _currentMap[point].Init(point,t, MapIndicatorsSize, _tileSize, MapMask.rectTransform.sizeDelta.x, ShowRadius);
            }
        }
        
        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Heads are re-laid out every frame; other entities move only when the radius changes.
            UpdateBravatorHeads();
        }
        
        private void InitMap()
        {
            // The squares are the controller's tile keys minus dead locations, plus every
            // wave-part spawn location. Union drops duplicates, so each square gets exactly one
            // view.
            var allMapSquares = MainController.Instance.TileController.Items.Keys.Except(Core.MissionEnvironment.SoilService.DeadLocations)
                .Union(Core.MissionEnvironment.WaveService.WavePartSpawnLocations).ToArray();
            foreach (var point in allMapSquares)
            {
                MiniMapTile square = Object.Instantiate(TilePrefab, TilesContainer);
                Tile t = null;
                if (Core.MissionEnvironment.MissionDataManager.Tiles.ContainsKey(point))
                    t = Core.MissionEnvironment.MissionDataManager.Tiles[point];
                square.Init(point,t, MapIndicatorsSize, _tileSize, MapMask.rectTransform.sizeDelta.x, ShowRadius);
                _currentMap.Add(point, square);
                _miniMapEntities.Add(square);
            }

            // Vault markers share the waves container and are registered for resizing, but they
            // are not tracked in _currentMap.
            foreach (var vault in Core.MissionEnvironment.MissionDataManager.Vaults.Values)
            {
                MiniMapVault vaultView = Object.Instantiate(VaultPrefab, WavesItemsContainer);
                vaultView.Init(vault.Location,vault,MapIndicatorsSize, _tileSize, MapMask.rectTransform.sizeDelta.x, ShowRadius);
                _miniMapEntities.Add(vaultView);
            }
        }

        private void UpdateMiniMapSize()
        {
            foreach (var miniMapEntity in _miniMapEntities)
                miniMapEntity.UpdateView(MapIndicatorsSize, _tileSize, MapMask.rectTransform.sizeDelta.x, ShowRadius);
        }
        
        private void UpdateBravatorHeads()
        {
            foreach (var bravatorHead in _currentHeads)
                bravatorHead.UpdateView(MapIndicatorsSize, _tileSize, MapMask.rectTransform.sizeDelta.x, ShowRadius);
        }

        /// <summary>
        /// Grows the visible radius to the larger of |X| and |Y| plus the configured offset, and
        /// never shrinks it. For (-5, 2) with an offset of 1 the target is 6, so a radius of 3
        /// becomes 6 and the map rescales; (1, 1) would leave it at 3.
        /// </summary>
        private void TryUpdateShowRadius(Point location)
        {
            int locationX = Mathf.Abs(location.X);
            int locationY = Mathf.Abs(location.Y);
            int indicatorAdditionalRadiusOffset =  GameDataManager.Instance.UiSettings.MiniMapAdditionalRadiusOffset;
            if (locationX > locationY)
            {
                if (ShowRadius < locationX + indicatorAdditionalRadiusOffset)
                    ShowRadius = locationX + indicatorAdditionalRadiusOffset;
            }
            else if (ShowRadius < locationY + indicatorAdditionalRadiusOffset)
                ShowRadius = locationY + indicatorAdditionalRadiusOffset;
        }

        public void Consume(Bravator.Core.Domain.EventArguments.TileAddedEventArgs eventArgs)
        {
            var tile = eventArgs.Tile;
            // Only squares created by InitMap are refreshed. A tile at any other location is
            // ignored and cannot widen the radius.
            if (_currentMap.ContainsKey(tile.Location))
            {
                _currentMap[tile.Location].Init(tile.Location, tile, MapIndicatorsSize, _tileSize, MapMask.rectTransform.sizeDelta.x, ShowRadius);
                TryUpdateShowRadius(tile.Location);
            }
        }
    }
}
