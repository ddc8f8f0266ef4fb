/*
 * Places random decoration sprites on the cells of unfogged map locations, then keeps their
 * visibility and brightness in step with tile placement and tile drafts. Init builds one
 * Decoration per mission decoration entry, decorates every location that is already unfogged, and
 * then registers for unfog, anti-decoration, tile-added and draft UI events. If the mission has no
 * decorations, Init returns before creating the container or registering, so none of the Consume
 * handlers are wired. Draft-in and draft-out share two static lists: draft-in records which
 * decorations it hid or brightened, and draft-out reverses those changes and empties the lists.
 */
using System.Collections.Generic;
using System.Linq;
using Global;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Extensions;
using Bravator.Core.GameData.Enums;
using Bravator.Core.Helpers;
using SceneMain.Containers;
using SceneMain.Prefabs;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain
{
    public class DecorationController : EntityPrefab, 
        IConsumer<LocationUnfoggedEventArgs>,
        IConsumer<Messengers.TileDraftInEventArgs, Messengers.UiEvent>,
        IConsumer<Messengers.TileDraftOutEventArgs, Messengers.UiEvent>,
        IConsumer<AntiDecorationAddedEventArgs>,
        IConsumer<AntiDecorationRemovedEventArgs>,
        IConsumer<TileAddedEventArgs, MissionEvent>
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null before Awake and after destruction.
        /// </summary>
        public static DecorationController Instance { get; private set; }
        
        /// <summary>
        /// Holds one CellImagePrefab per decorated cell, keyed by that cell, and reuses released
        /// prefabs. It is created only in Init when the mission has decorations.
        /// </summary>
        private ReusableEntityPrefabContainerWithId<CellImagePrefab, Cell> _decorationsContainer;

        /// <summary>
        /// Has one entry per mission decoration, in mission order. TryDecorateCell rolls the
        /// entries in this order, so earlier entries get the first chance at a cell.
        /// </summary>
        private Decoration[] _decorations;

        [SerializeField] private CellImagePrefab _cellImagePrefab;
        
        /// <summary>
        /// The runtime form of one mission decoration entry: its atlas, the sprites that could be
        /// resolved from it, its appear chance, and its biome flag.
        /// </summary>
        private class Decoration
        {
            public UnityEngine.U2D.SpriteAtlas SpriteAtlas { get; }
            public List<Sprite> Sprites { get; }
            public int AppearPercent { get; }
            public bool IsBiomeDecoration { get; }
            
            /// <summary>
            /// Gets the atlas by layer name and keeps only the image names that the atlas resolves
            /// to a sprite. Names with no sprite are skipped, so Sprites can be shorter than
            /// images.
            /// </summary>
            public Decoration(string[] images, int appearPercent, string layerName, bool isBiomeDecoration = false)
            {
                IsBiomeDecoration = isBiomeDecoration;
                SpriteAtlas = MainController.Instance.AtlasController.GetAtlas(layerName);
                
                var length = images.Length;
                Sprites = new List<Sprite>(length);
                
                for (var i = 0; i < length; i++)
                {
                    var sprite = SpriteAtlas.GetSprite(images[i]);

                    if (sprite != null)
                    {
                        Sprites.Add(sprite);
                    }
                }

                // Used as a percentage against a roll of 0 to 99. For example, a value of 30
                // passes when the roll is 0 to 29.
                AppearPercent = appearPercent;
            }
        }
        
        private void Awake()
        {
            Instance = this;
        }
        
        public override void Init()
        {
            base.Init();

            // This list is read once here. Its order fixes the order of _decorations.
            var decorations = Core.MissionEnvironment.MissionDataManager.Mission.Decorations;

            // Returning here leaves _decorationsContainer and _decorations null and registers no
            // handlers.
            if (decorations.Count == 0)
            {
                return;
            }

            _decorationsContainer = new ReusableEntityPrefabContainerWithId<CellImagePrefab, Cell>(
                () => Instantiate(_cellImagePrefab));
            
            _decorations = new Decoration[decorations.Count];
            
            for (var i = 0; i < decorations.Count; i++)
            {
                var decoration = decorations[i];
                
                // Every decoration uses the sorting layer of _cellImagePrefab as the name of its
                // atlas.
                _decorations[i] = new Decoration(
                    decoration.Images,
                    decoration.AppearPercent,
                    _cellImagePrefab.SortingLayer,
                    decoration.IsBiomeDecoration);
            }

            // Decorates locations that were unfogged before Init. Their unfog events are not seen
            // here, because registration only happens below.
            foreach (var location in Core.MissionEnvironment.FogService.UnfoggedLocations)
            {
                DecorateLocation(location);
            }

            Core.MissionEnvironment.MissionMessenger.LocationUnfoggedEventHandler.Register(this);
            Core.MissionEnvironment.MissionMessenger.AntiDecorationAddedEventHandler.Register(this);
            Core.MissionEnvironment.MissionMessenger.AntiDecorationRemovedEventHandler.Register(this);
            Core.MissionEnvironment.MissionMessenger.Register<TileAddedEventArgs>(MissionEvent.TileAdded, this);

            Messengers.UiMessenger.Register<Messengers.TileDraftInEventArgs>(Messengers.UiEvent.TileDraftIn, this);
            Messengers.UiMessenger.Register<Messengers.TileDraftOutEventArgs>(Messengers.UiEvent.TileDraftOut, this);
        }

        /// <summary>
        /// When a tile is placed, brightens the active decoration on each of the tile's cells,
        /// passing whether the tile has nomad land sides. Cells with no active decoration are
        /// skipped.
        /// </summary>
        public void Consume(TileAddedEventArgs eventArgs)
        {
            var cells = eventArgs.Tile.Location.GetCells();
            for (int i = 0, length = cells.Length; i < length; i++)
            {
                var cell = cells[i];

                if (!_decorationsContainer.TryGetActiveItem(cell, out var decorationPrefab))
                {
                    continue;
                }

                decorationPrefab.Brighten(eventArgs.Tile.HasNomadLandSides);
            }
        }
        
        public void Consume(LocationUnfoggedEventArgs eventArgs)
        {
            DecorateLocation(eventArgs.Location);
        }
        
        // Список для отслеживания скрытых декораций при наведении тайла.
        // Нужен, чтобы мы могли показать их обратно, когда тайл убран.
        private static readonly List<CellImagePrefab> _hiddenDecorationDraftPrefabs = new (25);

        // Список для отслеживания ярких декораций при наведении тайла.
        // Нужен, чтобы мы могли сделать их тусклыми, когда тайл убран.
        private static readonly List<CellImagePrefab> _brightenDecorationDraftPrefabs = new (25);
        
        /// <summary>
        /// Runs when a tile is hovered as a draft. Decorations on cells blocked by any draft
        /// building's AntiDecorationCells are hidden. The other decorations are brightened only
        /// when the tile prefab is in the Draft state. Each change is added to a static list so
        /// that TileDraftOut can reverse it.
        /// </summary>
        public void Consume(Messengers.TileDraftInEventArgs eventArgs)
        {
            var prefab = eventArgs.TilePrefab;

            // With no draft buildings there is nothing to hide or brighten, and nothing is
            // recorded.
            if (prefab.DraftPrefabs == null) return;

            var tilePrefabIsDrafted = prefab.CurrentState == TilePrefab.State.Draft;
            
            // Получаем AntiDecorationCells со всех зданий черновика - 
            // они будут заслонять декорации и мы будем их скрывать.
            var hideCells = new HashSet<Cell>(prefab.DraftPrefabs
                .Where(x => x.Building.AntiDecorationCells != null)
                .SelectMany(x => x.Building.AntiDecorationCells));
            
            // Only cells of the draft tile's own location are checked. Entries in hideCells that
            // fall outside it have no effect.
            var cells = prefab.Location.GetCells();
            for (int i = 0, length = cells.Length; i < length; i++)
            {
                var cell = cells[i];

                if (!_decorationsContainer.TryGetActiveItem(cell, out var decorationPrefab))
                {
                    continue;
                }

                // Hiding takes priority over brightening, so a hidden decoration is never also
                // brightened.
                if (hideCells.Contains(cell))
                {
                    decorationPrefab.Hide();
                    
                    // Добавляем декорацию в список, чтобы показать её обратно, когда тайл убран
                    _hiddenDecorationDraftPrefabs.Add(decorationPrefab);
                }
                else if (tilePrefabIsDrafted)
                {
                    decorationPrefab.Brighten(eventArgs.TilePrefab.DraftModel.Sides.HasNomadLandSides());
                     
                    // Добавляем декорацию в список, чтобы сделать её снова тусклой, когда тайл убран
                    _brightenDecorationDraftPrefabs.Add(decorationPrefab);
                }
            }
        }

        /// <summary>
        /// Reverses the last draft-in. Hidden decorations are always shown again. Brightened ones
        /// are darkened only when no tile exists at the location or that tile is neutral, so a
        /// non-neutral tile placed there keeps them bright.
        /// </summary>
        public void Consume(Messengers.TileDraftOutEventArgs eventArgs)
        {
            // Показываем скрытые декорации обратно
            foreach (var decorationPrefab in _hiddenDecorationDraftPrefabs)
            {
                decorationPrefab.Show();
            }

            // Emptied so that the next draft-in starts with an empty record.
            _hiddenDecorationDraftPrefabs.Clear();
            
            // Если тайла нет или он нейтральный, снова делаем декорации тусклыми
            if (!Core.MissionEnvironment.MissionDataManager.Tiles.TryGetValue(eventArgs.TilePrefab.Location, out var tile) || tile.IsNeutral)
            {
                foreach (var decorationPrefab in _brightenDecorationDraftPrefabs)
                {
                    decorationPrefab.Darken();
                }
            }
            
            // Emptied whether or not the decorations were darkened.
            _brightenDecorationDraftPrefabs.Clear();
        }
        
        /// <summary>
        /// An anti-decoration on a cell removes that cell's decoration: the container releases the
        /// item and the prefab is deactivated. If the cell has no active decoration, nothing
        /// happens.
        /// </summary>
        public void Consume(AntiDecorationAddedEventArgs eventArgs)
        {
            if (_decorationsContainer.TryDeactivateItem(eventArgs.Cell, out var cellImagePrefab))
            {
                cellImagePrefab.Deactivate();
            }
        }
        
        /// <summary>
        /// When an anti-decoration is removed, the cell gets a new random roll. It is always
        /// treated as neutral, and its nomad-land flag comes from whether the cell's point is in
        /// NomadLandTiles.
        /// </summary>
        public void Consume(AntiDecorationRemovedEventArgs eventArgs)
        {
            var onNomadLand = Core.MissionEnvironment.NomadLandService.NomadLandTiles.Contains(eventArgs.Cell.ToPoint());

            TryDecorateCell(eventArgs.Cell, true, onNomadLand);
        }
        
        /// <summary>
        /// Decorates every cell of a location. With no tile there, the cells count as neutral and
        /// not on nomad land. With a tile, both flags come from that tile.
        /// </summary>
        private void DecorateLocation(Point location)
        {
            var tileExists = Core.MissionEnvironment.MissionDataManager.Tiles.TryGetValue(location, out var tile);
            
            var isNeutral = !tileExists || tile.IsNeutral;
            
            var onNomadLand = tileExists && tile.HasNomadLandSides;
            
            var cells = location.GetCells();
            for (var index = 0; index < cells.Length; index++)
            {
                var cell = cells[index];
                
                TryDecorateCell(cell, isNeutral, onNomadLand);
            }
        }
        
        /// <summary>
        /// Rolls each decoration in order and places the first one that passes. For example, with
        /// entries of 30 and 50, a first roll of 72 fails the 30 entry, a second roll of 12 passes
        /// the 50 entry, and one of that entry's sprites is used. Cells that AntiDecorationObserver
        /// rejects get nothing.
        /// </summary>
        private void TryDecorateCell(Cell cell, bool isNeutral, bool onNomadLand)
        {
            if (!Core.MissionEnvironment.AntiDecorationObserver.CanBeDecorated(cell))
            {
                return;
            }

            for (var i = 0; i < _decorations.Length; i++)
            {
                var decoration = _decorations[i];
                // Next(100) gives 0 to 99, so an AppearPercent of 0 never passes and 100 always
                // passes.
                var rn = RandomHelper.TrueRnd.Next(100);

                if (rn >= decoration.AppearPercent)
                {
                    continue;
                }

                // If the container does not activate the cell, the loop stops without trying the
                // remaining decorations.
                if (!_decorationsContainer.TryActivateItem(cell, out var cellImagePrefab))
                {
                    break;
                }

                var rnd = RandomHelper.TrueRnd;
                var spriteIndex = rnd.Next(decoration.Sprites.Count);

                Sprite spriteTrue = decoration.Sprites[spriteIndex];
                // Builds the small sprite's name from the chosen sprite's name with "(Clone)"
                // removed, followed by the summer suffix. For example, "bush" becomes
                // "bush_summer_default".
                string fileName = decoration.Sprites[spriteIndex].name.Replace("(Clone)", string.Empty) + DefaultSummerDecorationSpritePrefix;
                Sprite spriteSmall = decoration.SpriteAtlas.GetSprite(fileName);

                cellImagePrefab.Init(cell, spriteTrue, spriteSmall, isNeutral, onNomadLand, decoration.IsBiomeDecoration);

                break;
            }
        }
        
        #region Summer

        /// <summary>
        /// Appended to the end of a sprite name to look up its small variant in the same atlas.
        /// </summary>
        private const string DefaultSummerDecorationSpritePrefix = "_summer_default";

        #endregion

        /// <summary>
        /// Clears Instance so the static property no longer points to this object.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            Instance = null;
        }
    }
}
