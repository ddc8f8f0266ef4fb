// Stand-in for Unity's Texture, Texture2D, RenderTexture and Sprite: blank images that keep their size, name and layout; a sprite's physics shape is its full rectangle.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        private int _width;
        private int _height;

        protected Texture()
        {
        }

        protected Texture(int width, int height)
        {
            _width = width;
            _height = height;
        }

        public int width => _width;
        public int height => _height;
    }

    public sealed class Texture2D : Texture
    {
        private Texture2D() : base(100, 100)
        {
        }

        public Texture2D(int width, int height) : base(width, height)
        {
        }
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
    }

    public class RenderTexture : Texture
    {
        private RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height)
        {
            this.depth = depth;
            this.format = format;
        }

        public int depth { get; }
        public RenderTextureFormat format { get; }

        public void Release()
        {
            // A blank texture holds no image memory to free.
        }
    }

    public sealed class Sprite : Object
    {
        private Texture2D _texture;
        private Rect _rect;
        private Vector2 _pivot;
        private float _pixelsPerUnit;
        private Vector2[] _outline;

        private Sprite() : this(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(50f, 50f), 100f)
        {
        }

        private Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            _texture = texture;
            _rect = rect;
            _pivot = pivot;
            _pixelsPerUnit = pixelsPerUnit;
            float left = -pivot.x / pixelsPerUnit, bottom = -pivot.y / pixelsPerUnit;
            float right = left + rect.width / pixelsPerUnit, top = bottom + rect.height / pixelsPerUnit;
            _outline = new[] { new Vector2(left, bottom), new Vector2(left, top), new Vector2(right, top), new Vector2(right, bottom) };
        }

        internal static Sprite Blank(string name)
        {
            var sprite = new Sprite { name = name };
            sprite._texture.name = name;
            return sprite;
        }

        public Texture2D texture => _texture;
        public Rect rect => _rect;
        public Vector2 pivot => _pivot;
        public float pixelsPerUnit => _pixelsPerUnit;

        public int GetPhysicsShapeCount() => 1;

        /// <summary>
        /// Unity returns the sprite's own physics outline; this stub always returns the rect offset
        /// by the pivot and divided by pixelsPerUnit, so the default 100x100 sprite with pivot (50,
        /// 50) at 100 pixels per unit gives corners (-0.5, -0.5) to (0.5, 0.5).
        /// </summary>
        public int GetPhysicsShape(int shapeIdx, List<Vector2> physicsShape)
        {
            if (shapeIdx != 0)
            {
                throw new System.IndexOutOfRangeException($"Index({shapeIdx}) is out of bounds(0 - 0)");
            }
            physicsShape.Clear();
            physicsShape.AddRange(_outline);
            return physicsShape.Count;
        }
    }
}
