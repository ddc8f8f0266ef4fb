// Stand-in for Unity's Shader, Material and MaterialPropertyBlock: shaders by name, property ids per name, and the property values set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        /// <summary>
        /// Any name yields a shader here, made and cached on first request, whereas Unity returns
        /// null for a shader it cannot find; a later Find with the same name returns the same
        /// object.
        /// </summary>
        public static Shader Find(string name)
        {
            lock (_shaders)
            {
                if (!_shaders.TryGetValue(name, out var shader) || shader == null)
                {
                    shader = new Shader { name = name };
                    _shaders[name] = shader;
                }
                return shader;
            }
        }

        public static int PropertyToID(string name)
        {
            lock (_ids)
            {
                if (!_ids.TryGetValue(name, out var id))
                {
                    id = _ids.Count + 1;
                    _ids[name] = id;
                }
                return id;
            }
        }
    }

    public class Material : Object
    {
        private Dictionary<int, object> _properties = new Dictionary<int, object>();
        private Vector2 _mainTextureScale = Vector2.one;

        private Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _properties = new Dictionary<int, object>(source._properties);
            _mainTextureScale = source._mainTextureScale;
        }

        public Shader shader { get; set; }

        public Vector2 mainTextureScale
        {
            get => _mainTextureScale;
            set => _mainTextureScale = value;
        }

        public void SetColor(int nameID, Color value) => _properties[nameID] = value;
        public void SetFloat(int nameID, float value) => _properties[nameID] = value;
        public void SetInt(int nameID, int value) => _properties[nameID] = value;
        public void SetTexture(int nameID, Texture value) => _properties[nameID] = value;
        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
    }

    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<int, object> _properties = new Dictionary<int, object>();

        internal void CopyTo(MaterialPropertyBlock target)
        {
            target._properties.Clear();
            foreach (var pair in _properties)
            {
                target._properties[pair.Key] = pair.Value;
            }
        }

        public void SetColor(int nameID, Color value) => _properties[nameID] = value;
        public void SetFloat(int nameID, float value) => _properties[nameID] = value;
        public void SetInt(int nameID, int value) => _properties[nameID] = value;
        public void SetInteger(int nameID, int value) => _properties[nameID] = value;
        public void SetTexture(int nameID, Texture value) => _properties[nameID] = value;
        public void SetTexture(string name, Texture value) => SetTexture(Shader.PropertyToID(name), value);
    }
}
