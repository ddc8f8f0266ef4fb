/*
 * A minimap cell coloured by tile state. Init first runs base initialization and then picks one of
 * four serialized colours. Non-Tile objects and neutral tiles get the empty colour. A tile holding
 * a vault gets the objective colour, or the empty colour while the vault is fogged. Any other tile
 * gets the player colour. UpdateToSpawnPlace is public so callers can recolour a cell as a spawn
 * place. UpdateView grows the tile image as the shown radius widens.
 */
using Bravator.Core.Common;
using Bravator.Core.Domain;
using UnityEngine;
using UnityEngine.UI;
using Bravator.Core.GameData;

namespace SceneMain.Prefabs.Ui.MiniMap
{
    public class MiniMapTile : MiniMapEntity
    {
        [SerializeField] private Color _spawnPlaceColor;

        [SerializeField] private Color _playerTileColor;

        [SerializeField] private Color _objectiveColor;

        [SerializeField] private Color _emptyTileColor;

        public override void Init<T>(
            Point point,
            T mapObject,
            float objectSize,
            float tileSize,
            float mapRadius,
            int showRadius
        )
        {
            base.Init(point, mapObject, objectSize, tileSize, mapRadius, showRadius);

            if (mapObject is Tile tile)
            {
                if (tile.IsNeutral)
                {
                    UpdateToEmptyTile();
                    return;
                }

                // Tiles are matched to vaults by location.
                if (Core.MissionEnvironment.MissionDataManager.Vaults.TryGetValue(tile.Location, out var value))
                {
                    // A fogged vault is shown as an empty tile.
                    if (value.IsFogged)
                    {
                        UpdateToEmptyTile();
                        return;
                    }

                    UpdateToObjectiveTile();
                    return;
                }

                UpdateToPlayerTile();
            }
            else
            {
                UpdateToEmptyTile();
            }
        }

        public override void UpdateView(float objectSize, float tileSize, float mapRadius, int showRadius)
        {
            float startTileScale = GameDataManager.Instance.UiSettings.MiniMapStartTileScale;
            // The float cast avoids integer division.
            float progress = (float)showRadius / GameDataManager.Instance.UiSettings.MiniMapFullFillRadius;
            // Mathf.Lerp clamps progress to 0..1. For example, start scale 0.5, full-fill radius
            // 10 and showRadius 4 give progress 0.4 and scale 0.7. Any radius of 10 or more gives
            // scale 1.
            float newTileScale = Mathf.Lerp(startTileScale, 1, progress);
            Image.rectTransform.localScale = Vector3.one * newTileScale;

            // tileSize is passed in both size slots, so the objectSize argument does not reach the
            // base.
            base.UpdateView(tileSize, tileSize, mapRadius, showRadius);
        }

        public void UpdateToSpawnPlace()
        {
            // Overrides whatever colour Init chose.
            Image.color = _spawnPlaceColor;
        }

        private void UpdateToPlayerTile()
        {
            Image.color = _playerTileColor;
        }

        private void UpdateToObjectiveTile()
        {
            Image.color = _objectiveColor;
        }

        private void UpdateToEmptyTile()
        {
            Image.color = _emptyTileColor;
        }
    }
}
