// Stand-in for Unity's LineRenderer and TrailRenderer: keep their points (a new line has Unity's default two), widths, colors and timing; nothing is drawn.
using System;

namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] _positions = { Vector3.zero, Vector3.forward };
        private float _widthMultiplier = 1f;

        public int positionCount
        {
            get => _positions.Length;
            set => Array.Resize(ref _positions, Math.Max(0, value));
        }

        public float widthMultiplier
        {
            get => _widthMultiplier;
            set => _widthMultiplier = value;
        }

        public Vector3 GetPosition(int index) => _positions[index];
    }

    public sealed class TrailRenderer : Renderer
    {
        private float _time = 5f;
        private bool _emitting = true;
        private Gradient _colorGradient = new Gradient();

        public float time
        {
            get => _time;
            set => _time = value;
        }

        public bool emitting
        {
            get => _emitting;
            set => _emitting = value;
        }

        public Gradient colorGradient
        {
            get => _colorGradient;
            set => _colorGradient = value ?? new Gradient();
        }

        public void Clear()
        {
            // No trail points are recorded here, so there are none to remove.
        }
    }
}
