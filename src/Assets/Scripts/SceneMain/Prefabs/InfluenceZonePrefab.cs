/*
 * Displays an influence zone tile whose sprite comes from the atlas for the renderer's sorting
 * layer.
 */
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs
{
    public class InfluenceZonePrefab : Global.EntityPrefab
    {
        [SerializeField]
        private SpriteRenderer _spriteRenderer;

        public void UpdateView()
        {
            // The sprite is set only when UpdateView is called, and the atlas is expected to
            // contain a sprite named "tile".
            var atlas = MainController.Instance.AtlasController.GetAtlas(_spriteRenderer.sortingLayerName);
            _spriteRenderer.sprite = atlas.GetSprite("tile");
        }
    }
}
