// Stand-in for Unity's Visual Effect Graph component and asset: keeps the asset, play state, rate and exposed values; nothing is simulated.
using System.Collections.Generic;

namespace UnityEngine.VFX
{
    public class VisualEffectAsset : Object
    {
    }

    public sealed class VFXRenderer : Renderer
    {
    }

    [RequireComponent(typeof(VFXRenderer))]
    public sealed class VisualEffect : Behaviour
    {
        private Dictionary<int, object> _values = new Dictionary<int, object>();
        private VisualEffectAsset _asset;
        private bool _playing;
        private float _playRate = 1f;

        public VisualEffectAsset visualEffectAsset
        {
            get => _asset;
            set
            {
                _asset = value;
                _values.Clear();
            }
        }

        public float playRate
        {
            get => _playRate;
            set => _playRate = value;
        }

        public bool isPlaying => _playing && _asset != null;

        public void Play() => _playing = true;
        public void Stop() => _playing = false;
        public void SetFloat(int nameID, float f) => _values[nameID] = f;
        public void SetInt(int nameID, int i) => _values[nameID] = i;
        public void SetTexture(int nameID, Texture t) => _values[nameID] = t;
        public void SetVector4(int nameID, Vector4 v) => _values[nameID] = v;
    }
}
