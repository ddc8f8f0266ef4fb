// Stand-in for Unity's SpriteRenderer: keeps the sprite, tint, flips and size it would draw with.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite _sprite;
        private Color _color = Color.white;
        private bool _flipX;
        private bool _flipY;
        private Vector2 _size;

        public Sprite sprite
        {
            get => _sprite;
            set
            {
                _sprite = value;
                _size = value != null ? value.rect.size / value.pixelsPerUnit : Vector2.zero;
            }
        }

        public Color color
        {
            get => _color;
            set => _color = value;
        }

        public bool flipX
        {
            get => _flipX;
            set => _flipX = value;
        }

        public bool flipY
        {
            get => _flipY;
            set => _flipY = value;
        }

        public Vector2 size
        {
            get => _size == Vector2.zero && _sprite != null ? _sprite.rect.size / _sprite.pixelsPerUnit : _size;
            set => _size = value;
        }
    }
}
