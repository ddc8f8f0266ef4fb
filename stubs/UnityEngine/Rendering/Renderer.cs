// Stand-in for Unity's Renderer and SortingLayer: the material, sorting and property block a renderer keeps (nothing is drawn), and the game's sorting layers in order, further names added on top.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private Material _sharedMaterial;
        private bool _instanced;
        private bool _enabled = true;
        private int _sortingLayerID;
        private int _sortingOrder;
        private MaterialPropertyBlock _propertyBlock;

        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public Material sharedMaterial
        {
            get => _sharedMaterial;
            set
            {
                _sharedMaterial = value;
                _instanced = false;
            }
        }

        public Material material
        {
            get
            {
                if (!_instanced && _sharedMaterial != null)
                {
                    _sharedMaterial = new Material(_sharedMaterial) { name = _sharedMaterial.name + " (Instance)" };
                    _instanced = true;
                }
                return _sharedMaterial;
            }
            set
            {
                _sharedMaterial = value;
                _instanced = true;
            }
        }

        public int sortingLayerID
        {
            get => _sortingLayerID;
            set => _sortingLayerID = value;
        }

        public string sortingLayerName
        {
            get => SortingLayer.IDToName(_sortingLayerID);
            set => _sortingLayerID = SortingLayer.NameToID(value);
        }

        public int sortingOrder
        {
            get => _sortingOrder;
            set => _sortingOrder = value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                _propertyBlock = null;
                return;
            }
            _propertyBlock ??= new MaterialPropertyBlock();
            properties.CopyTo(_propertyBlock);
        }
    }

    public struct SortingLayer
    {
        private static readonly List<string> _layers = new List<string>
        {
            "Default", "Tile Body", "Road", "Tile Bullets", "Units", "FlyUnits", "Fog", "Tile UI",
        };

        /// <summary>
        /// An unknown name is appended as a new layer here, whereas Unity's sorting layers are
        /// fixed in the project settings.
        /// </summary>
        private static int Index(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return 0;
            }
            lock (_layers)
            {
                var index = _layers.IndexOf(name);
                if (index < 0)
                {
                    _layers.Add(name);
                    index = _layers.Count - 1;
                }
                return index;
            }
        }

        internal static string IDToName(int id)
        {
            lock (_layers)
            {
                return id >= 0 && id < _layers.Count ? _layers[id] : string.Empty;
            }
        }

        public static int NameToID(string name) => Index(name);

        /// <summary>
        /// ID and value are both the list index here; in Unity a layer's ID is separate from its
        /// order value.
        /// </summary>
        public static int GetLayerValueFromName(string name) => Index(name);
    }
}
