// Stand-in for the Universal Render Pipeline's Light2D: keeps its intensity and color; nothing is lit.
namespace UnityEngine.Rendering.Universal
{
    public sealed class Light2D : MonoBehaviour
    {
        private float _intensity = 1f;
        private Color _color = Color.white;

        public float intensity
        {
            get => _intensity;
            set => _intensity = value;
        }

        public Color color
        {
            get => _color;
            set => _color = value;
        }
    }
}
