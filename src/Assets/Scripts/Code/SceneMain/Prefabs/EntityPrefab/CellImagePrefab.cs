/*
 * Shows one cell's decoration sprite as a pooled map image keyed by its cell. It is tinted either
 * neutral or full colour and switches between normal and nomad-land sprites. Init stores both
 * sprites and the map position, then applies the tint and shows the image. Brighten, Darken, Show
 * and Hide do nothing once the prefab is disposing.
 */
using Global;
using Bravator.Core.Common;
using Bravator.Core.Common.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace SceneMain.Prefabs
{
    public class CellImagePrefab : ReusableEntityPrefabWithId<Cell>
    {
        [SerializeField] private SpriteRenderer _image;

        private Vector2 _position;
        private Cell _cell;

        private Sprite _decorationSprite;
        private Sprite _nomadLandDecorationSprite;
        private bool _canChangeSpriteOnNomadLand;

        public string SortingLayer => _image.sortingLayerName;

        public override Cell ReusableId => _cell;

        public void Init(Cell cell, Sprite decorationSprite, Sprite nomadLandDecorationSprite, bool isNeutral, bool onNomadLand, bool canChangeOnNomadLand)
        {
            Init();

            _cell = cell;

            _decorationSprite = decorationSprite;
            _nomadLandDecorationSprite = nomadLandDecorationSprite;
            _canChangeSpriteOnNomadLand = canChangeOnNomadLand;

            if (isNeutral)
            {
                Darken();
            }
            else
            {
                Brighten(onNomadLand);
            }

            // The position is converted once and stored, so Show can return the image here after
            // Hide has moved it to the shared hidden position.
            _position = Map2DHelper.ConvertToMap(cell.ToV3());
            Show();
        }

        public void Show()
        {
            if (IsDisposing)
            {
                return;
            }

            transform.localPosition = _position;
        }

        public void Hide()
        {
            if (IsDisposing)
            {
                return;
            }

            transform.localPosition = ContainerHelper.HiddenPosition;
        }

        public void Brighten(bool onNomadLand)
        {
            if (IsDisposing)
            {
                return;
            }

            _image.color = Color.white;
            UpdateDecorationSprite(onNomadLand);
        }

        public void Darken()
        {
            if (IsDisposing)
            {
                return;
            }

            _image.color = UiConstants.Colours.NeutralTile;
            // Darken always restores the ordinary decoration sprite, whatever the nomad-land
            // state.
            _image.sprite = _decorationSprite;
        }

        private void UpdateDecorationSprite(bool onNomadLand)
        {
            // Cells that may not change on nomad land keep whatever sprite they already have.
            if (!_canChangeSpriteOnNomadLand)
            {
                return;
            }

            // On nomad land without a nomad variant, the whole image is deactivated rather than
            // given a null sprite.
            if (onNomadLand && _nomadLandDecorationSprite == null)
            {
                Deactivate();

                return;
            }

            _image.sprite = onNomadLand
                ? _nomadLandDecorationSprite
                : _decorationSprite;
        }
    }
}
