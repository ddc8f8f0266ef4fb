/*
 * Outlines a set of map points with border sprites. Each point that has a tile gets a line on
 * every side whose neighbour is outside the set. It also gets a corner dot wherever two adjacent
 * sides are inside the set but the diagonal between them is not. Border images come from a pooled
 * container, and each active one is recorded so ClearAllZoneAreaBorders can return them all. The
 * static Instance points to the most recently awakened controller.
 */
using SceneMain.Caches;
using SceneMain.Containers;
using SceneMain.Prefabs;
using System.Collections.Generic;
using UnityEngine;
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.EqualityComparers;

namespace SceneMain
{
    public class TileBorderController : MonoBehaviour
    {
        public static TileBorderController Instance { get; private set; }

        private EntityPrefabContainer<TileImagePrefab> _tileBorderPrefabsContainer;
        /// <summary>
        /// Uses EntityEqualityComparer, so membership follows that comparer rather than reference
        /// equality.
        /// </summary>
        private HashSet<TileImagePrefab> _activeZonePrefabs;
        private BorderSpriteSet _influenceZoneBorderSpriteSet;

        private void Awake()
        { 
            Instance = this;
            _tileBorderPrefabsContainer = new EntityPrefabContainer<TileImagePrefab>(transform);
            _activeZonePrefabs = new HashSet<TileImagePrefab>(new EntityEqualityComparer<TileImagePrefab>());
            // The sprite set is fetched once by key, and every side and corner sprite comes from
            // it.
            _influenceZoneBorderSpriteSet = BordersCache.GetBorderSpriteSet("border_influence_zone");
        }

        public void ShowZoneAreaBorder(HashSet<Bravator.Core.Common.Point> areaEffectLocations)
        {
            foreach (var location in areaEffectLocations)
            {
                // Points with no tile prefab are skipped entirely, so no borders are drawn for
                // them.
                if (MainController.Instance.TileController.Items.TryGetValue(location, out var tilePrefab))
                {
                    // A side counts as overlapped when the neighbouring point is also in the set,
                    // so no line is drawn along it.
                    var isTopOverlapped = areaEffectLocations.Contains(location.GetTop());
                    var isLeftOverlapped = areaEffectLocations.Contains(location.GetLeft());
                    var isBottomOverlapped = areaEffectLocations.Contains(location.GetBottom());
                    var isRightOverlapped = areaEffectLocations.Contains(location.GetRight());

                    if (!isTopOverlapped)
                    {
                        ActivateTileBorderPrefab(_influenceZoneBorderSpriteSet.TopLine, tilePrefab);
                    }

                    if (!isLeftOverlapped)
                    {
                        ActivateTileBorderPrefab(_influenceZoneBorderSpriteSet.LeftLine, tilePrefab);
                    }

                    if (!isBottomOverlapped)
                    {
                        ActivateTileBorderPrefab(_influenceZoneBorderSpriteSet.BottomLine, tilePrefab);
                    }

                    if (!isRightOverlapped)
                    {
                        ActivateTileBorderPrefab(_influenceZoneBorderSpriteSet.RightLine, tilePrefab);
                    }

                    // This marks an inner corner. If the top and left neighbours are in the set
                    // but the top-left point is not, the Rotation0Dot fills the notch; the other
                    // three checks do the same for the remaining diagonals.
                    if (isTopOverlapped && isLeftOverlapped && !areaEffectLocations.Contains(location.GetTopLeft()))
                    {
                        ActivateTileBorderPrefab(_influenceZoneBorderSpriteSet.Rotation0Dot, tilePrefab);
                    }

                    if (isTopOverlapped && isRightOverlapped && !areaEffectLocations.Contains(location.GetTopRight()))
                    {
                        ActivateTileBorderPrefab(_influenceZoneBorderSpriteSet.Rotation90Dot, tilePrefab);
                    }

                    if (isBottomOverlapped && isRightOverlapped && !areaEffectLocations.Contains(location.GetBottomRight()))
                    {
                        ActivateTileBorderPrefab(_influenceZoneBorderSpriteSet.Rotation180Dot, tilePrefab);
                    }

                    if (isBottomOverlapped && isLeftOverlapped && !areaEffectLocations.Contains(location.GetBottomLeft()))
                    {
                        ActivateTileBorderPrefab(_influenceZoneBorderSpriteSet.Rotation270Dot, tilePrefab);
                    }
                }
            }
        }

        public void ClearAllZoneAreaBorders()
        {
            // Each active border goes back to the container, and the tracking set is cleared
            // afterwards.
            foreach(var tileBorderPrefab in _activeZonePrefabs)
            {
                _tileBorderPrefabsContainer.DeactivateItem(tileBorderPrefab);
            }

            _activeZonePrefabs.Clear();
        }

        private void ActivateTileBorderPrefab(Sprite sprite, TilePrefab tilePrefab)
        {
            // Parenting each border to its tile's transform lets it take the tile's position.
            var tilePrefabBorder = _tileBorderPrefabsContainer.ActivateItem(() => Instantiate(GameObjectFactory.Instance.TileImagePrefab), tilePrefab.transform);
            // Every border is tinted with the shared influence-zone colour.
            tilePrefabBorder.Init(sprite, UiConstants.Colours.InfluenceZoneBorder, null);
            _activeZonePrefabs.Add(tilePrefabBorder);
        }

    }
}
