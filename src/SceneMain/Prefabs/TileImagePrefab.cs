/*
 * Sets up a tile's sprite renderer by loading a named sprite from the atlas for its sorting layer,
 * then tinting and placing it.
 */
using UnityEngine;

namespace SceneMain.Prefabs
{
    public class TileImagePrefab : Global.EntityPrefab
    {
        [SerializeField]
        SpriteRenderer _image;

        public void Init(Sprite sprite, Color color, string sortingLayerName = null)
        {
            // Only the name is used; the sprite itself comes from the layer's atlas.
            Init(sprite.name, color, sortingLayerName);
        }

        public void Init(string spriteName, Color color, string sortingLayerName = null, Vector3? imageLocalPosition = null)
        {
            if (!string.IsNullOrEmpty(sortingLayerName))
            {
                _image.sortingLayerName = sortingLayerName;
            }
            else
            {
                // Keeps the current layer but still uses its name to pick the atlas.
                sortingLayerName = _image.sortingLayerName;
            }
            var atlas = MainController.Instance.AtlasController.GetAtlas(sortingLayerName);
            _image.sprite = atlas.GetSprite(spriteName);
            _image.color = color;
            _image.transform.localPosition = imageLocalPosition ?? Vector3.zero;
        }

        public void SetColor(Color color)
        {
            _image.color = color;
        }
    }
}
