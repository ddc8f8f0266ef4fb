/*
 * Draws an area's outline on the tile map. For each tile of an AreaEffectView it draws an edge
 * line on each side whose neighbour lies outside the area, and a corner dot at inner corners. Each
 * border is activated through an EntityPrefabContainer and parented to its tile, and Clear empties
 * that container. Access goes through a lazily created singleton.
 */
using SceneMain.Caches;
using SceneMain.Containers;
using SceneMain.Prefabs;
using UnityEngine;

namespace SceneMain
{
    public class AreaViewController : MonoBehaviour
    {
        private static AreaViewController _instance;

        private readonly EntityPrefabContainer<TileImagePrefab> _borderPrefabs = new EntityPrefabContainer<TileImagePrefab>();

        /// <summary>
        /// When no instance exists yet, this creates a new GameObject carrying the component. A
        /// controller whose Awake runs later replaces the stored instance.
        /// </summary>
        public static AreaViewController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject(nameof(AreaViewController)).AddComponent<AreaViewController>();
                }

                return _instance;
            }
        }

        private void Awake()
        {
            _instance = this;
        }

        public void ShowArea(AreaEffectView area)
        {
            // Boreal areas use their own border sprite set and colour; all other areas share the
            // area-effect style.
            var sprites = BordersCache.GetBorderSpriteSet(
                area.IsBoreal ? UiConstants.BorderCodes.BorealZone : UiConstants.BorderCodes.AreaEffect);
            var color = area.IsBoreal ? UiConstants.Colours.BorealZoneBorder : UiConstants.Colours.AreaBorder;
            var locations = area.Locations;
            foreach (var location in locations)
            {
                // Area locations without a tile on the map are skipped and get no border.
                if (!MainController.Instance.TileController.Items.TryGetValue(location, out var tile))
                {
                    continue;
                }

                var top = locations.Contains(location.GetTop());
                var left = locations.Contains(location.GetLeft());
                var bottom = locations.Contains(location.GetBottom());
                var right = locations.Contains(location.GetRight());
                // An edge is drawn where the neighbour on that side is outside the area; a lone
                // tile gets all four lines and no dots.
                ShowBorder(!top, sprites.TopLine, tile, color);
                ShowBorder(!left, sprites.LeftLine, tile, color);
                ShowBorder(!bottom, sprites.BottomLine, tile, color);
                ShowBorder(!right, sprites.RightLine, tile, color);
                // A dot marks an inner corner, where both neighbours on that corner are in the
                // area but the diagonal tile is not; for example, with the top and left tiles
                // present and the top-left tile missing, Rotation0Dot is drawn.
                ShowBorder(top && left && !locations.Contains(location.GetTopLeft()), sprites.Rotation0Dot, tile, color);
                ShowBorder(top && right && !locations.Contains(location.GetTopRight()), sprites.Rotation90Dot, tile, color);
                ShowBorder(bottom && right && !locations.Contains(location.GetBottomRight()), sprites.Rotation180Dot, tile, color);
                ShowBorder(bottom && left && !locations.Contains(location.GetBottomLeft()), sprites.Rotation270Dot, tile, color);
            }
        }

        public void Clear()
        {
            _borderPrefabs.Clear();
        }

        /// <summary>
        /// Does nothing when show is false. Otherwise ActivateItem gets a factory for creating a
        /// new image from GameObjectFactory, and the border is placed under the tile's transform
        /// and given the sprite and colour.
        /// </summary>
        private void ShowBorder(bool show, Sprite sprite, TilePrefab tile, Color color)
        {
            if (show)
            {
                _borderPrefabs
                    .ActivateItem(() => Instantiate(GameObjectFactory.Instance.TileImagePrefab), tile.transform)
                    .Init(sprite, color, null);
            }
        }
    }
}
