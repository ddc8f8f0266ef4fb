// Stand-in for Unity's LayerMask: the built-in layers by name, and further names given the next free layer as a project's layer list would.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly List<string> _names = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
        };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            lock (_names)
            {
                var index = _names.IndexOf(layerName);
                if (index >= 0)
                {
                    return index;
                }
                if (_names.Count >= 32)
                {
                    return -1;
                }
                _names.Add(layerName);
                return _names.Count - 1;
            }
        }
    }
}
