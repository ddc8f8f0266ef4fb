// Stand-in for Unity's ParticleSystem and ParticleSystemRenderer: play state, module settings (modules are views that write back to their system) and the particles set on it; nothing is simulated or drawn.
using System;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3,
    }

    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        private bool _playing;
        private Particle[] _particles = Array.Empty<Particle>();
        private float _duration = 5f;
        private float _simulationSpeed = 1f;
        private int _maxParticles = 1000;
        private MinMaxCurve _startLifetime = 5f;
        private MinMaxCurve _startSize = 1f;
        private MinMaxGradient _startColor = Color.white;
        private MinMaxCurve _rateOverTime = 10f;
        private Vector3 _shapePosition;
        private Vector3 _shapeScale = Vector3.one;
        private bool _trailsEnabled;
        private MinMaxGradient _trailColorOverLifetime = Color.white;
        private MinMaxGradient _trailColorOverTrail = Color.white;
        private float _trailWidthMultiplier = 1f;

        /// <summary>
        /// Stays true from Play until Stop. No time passes in this stub, so it never ends on its
        /// own, unlike a non-looping Unity system once its duration and particles run out.
        /// </summary>
        public bool isPlaying => _playing;
        /// <summary>
        /// Counts only particles given through SetParticles. Play emits none here, whereas Unity's
        /// count grows as the system emits.
        /// </summary>
        public int particleCount => _particles.Length;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public TrailModule trails => new TrailModule(this);

        public void Play(bool withChildren = true)
        {
            foreach (var system in Systems(withChildren))
            {
                system._playing = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var system in Systems(withChildren))
            {
                system._playing = false;
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (var system in Systems(withChildren))
            {
                system._particles = Array.Empty<Particle>();
            }
        }

        public int GetParticles(Particle[] particles)
        {
            var count = Math.Min(particles.Length, _particles.Length);
            Array.Copy(_particles, particles, count);
            return count;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            size = Math.Max(0, Math.Min(Math.Min(size, particles.Length), _maxParticles));
            _particles = new Particle[size];
            Array.Copy(particles, _particles, size);
        }

        private ParticleSystem[] Systems(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
        }

        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                mode = ParticleSystemCurveMode.Constant;
                constantMin = constant;
                constantMax = constant;
            }

            public ParticleSystemCurveMode mode { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
                colorMin = color;
                colorMax = color;
                gradient = null;
            }

            public MinMaxGradient(Color min, Color max)
            {
                color = max;
                colorMin = min;
                colorMax = max;
                gradient = null;
            }

            public MinMaxGradient(Gradient gradient)
            {
                color = Color.white;
                colorMin = Color.white;
                colorMax = Color.white;
                this.gradient = gradient;
            }

            public Color color { get; set; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public Gradient gradient { get; set; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float duration
            {
                get => _system._duration;
                set => _system._duration = value;
            }

            public float simulationSpeed
            {
                get => _system._simulationSpeed;
                set => _system._simulationSpeed = value;
            }

            public int maxParticles
            {
                get => _system._maxParticles;
                set => _system._maxParticles = Math.Max(0, value);
            }

            public MinMaxCurve startLifetime
            {
                get => _system._startLifetime;
                set => _system._startLifetime = value;
            }

            public MinMaxCurve startSize
            {
                get => _system._startSize;
                set => _system._startSize = value;
            }

            public MinMaxGradient startColor
            {
                get => _system._startColor;
                set => _system._startColor = value;
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve rateOverTime
            {
                get => _system._rateOverTime;
                set => _system._rateOverTime = value;
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _system;

            internal ShapeModule(ParticleSystem system)
            {
                _system = system;
            }

            public Vector3 position
            {
                get => _system._shapePosition;
                set => _system._shapePosition = value;
            }

            public Vector3 scale
            {
                get => _system._shapeScale;
                set => _system._shapeScale = value;
            }
        }

        public struct TrailModule
        {
            private readonly ParticleSystem _system;

            internal TrailModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled
            {
                get => _system._trailsEnabled;
                set => _system._trailsEnabled = value;
            }

            public MinMaxGradient colorOverLifetime
            {
                get => _system._trailColorOverLifetime;
                set => _system._trailColorOverLifetime = value;
            }

            public MinMaxGradient colorOverTrail
            {
                get => _system._trailColorOverTrail;
                set => _system._trailColorOverTrail = value;
            }

            public float widthOverTrailMultiplier
            {
                get => _system._trailWidthMultiplier;
                set => _system._trailWidthMultiplier = value;
            }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
