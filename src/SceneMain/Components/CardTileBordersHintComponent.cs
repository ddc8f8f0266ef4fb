/*
 * Shows four corner border images for a card that carries a tile, and tints each one by the ground
 * type on one tile side. Show rotates the tile's sides by the card's view rotation, reads one side
 * per direction and passes it to UpdateImage. UpdateImage takes the sprite chosen by
 * TileHintController, swaps it for the sprite of the same name in the "Tile Bullets" atlas and
 * sets a colour. Cards without tile sides only get the images hidden.
 */
using Bravator.Core.Common.Extensions;
using Bravator.Core.Constants;
using Bravator.Core.Domain.Cards;
using Bravator.Core.GameData.Enums;
using SceneMain.Controllers;
using System;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace SceneMain.Components
{
    public class CardTileBordersHintComponent : MonoBehaviour
    {
        [SerializeField] private Image _leftBottomBorderImage;
        [SerializeField] private Image _rightBottomBorderImage;
        [SerializeField] private Image _rightTopBorderImage;
        [SerializeField] private Image _leftTopBorderImage;
        
        public void Show(ICardData cardData)
        {
            // A missing TileModel and a TileModel with null Sides both count as no tile, and the
            // images are switched off below.
            var isCardWithTile = cardData.TileModel?.Sides != null;
            if (isCardWithTile)
            {
                foreach (var direction in EnumValues.Directions)
                {
                    // The sides are rotated again for every direction, then indexed by the
                    // direction's enum value.
                    var groundType = cardData.TileModel.Sides.RotateSides(cardData.TileViewRotationIndex)[(int)direction];
                    
                    // Each side maps onto one screen corner: Top to right-top, Left to
                    // right-bottom, Bottom to left-bottom and Right to left-top. Any other
                    // direction value throws.
                    switch (direction)
                    {
                        case Direction.Top:
                            UpdateImage(_rightTopBorderImage, groundType, direction);
                            break;
                        case Direction.Left:
                            UpdateImage(_rightBottomBorderImage, groundType, direction);
                            break;
                        case Direction.Bottom:
                            UpdateImage(_leftBottomBorderImage, groundType, direction);
                            break;
                        case Direction.Right:
                            UpdateImage(_leftTopBorderImage, groundType, direction);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            
            _leftBottomBorderImage.gameObject.SetActive(isCardWithTile);
            _rightBottomBorderImage.gameObject.SetActive(isCardWithTile);
            _rightTopBorderImage.gameObject.SetActive(isCardWithTile);
            _leftTopBorderImage.gameObject.SetActive(isCardWithTile);
        }

        public void Hide()
        {
            _leftBottomBorderImage.gameObject.SetActive(false);
            _rightBottomBorderImage.gameObject.SetActive(false);
            _rightTopBorderImage.gameObject.SetActive(false);
            _leftTopBorderImage.gameObject.SetActive(false);
        }

        private void UpdateImage(Image image, GroundType groundType, Direction direction)
        {
            var defaultSprite = TileHintController.Instance.GetSpriteForDirection(groundType, direction);
            var spriteAtlas = MainController.Instance.AtlasController.GetAtlas("Tile Bullets");
            // Only the name of the hint sprite is used; the image shows the atlas sprite with that
            // name.
            image.sprite = spriteAtlas.GetSprite(defaultSprite.name);
            
            // Ground types not listed here keep whatever colour the image already had.
            switch (groundType)
            {
                case GroundType.Field:
                    image.color = UiConstants.Colours.FieldBorder;
                    break;
                case GroundType.Road:
                    image.color = UiConstants.Colours.RoadBorder;
                    break;
                case GroundType.Castle:
                    image.color = UiConstants.Colours.CastleBorder;
                    break;
                case GroundType.Nomad:
                    image.color = UiConstants.Colours.NomadLandBorder;
                    break;
            }
        }
    }
}
