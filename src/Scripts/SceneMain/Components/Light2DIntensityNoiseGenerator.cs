/*
 * Flickers the Light2D on the same GameObject. Every _changeTime seconds it picks a new random
 * target intensity between _minNoise and _maxNoise. Each frame it blends linearly from the
 * previous target toward the new one.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace Assets.Scripts.SceneMain.Components.AlphaNoiseGenerator
{
    public class Light2DIntensityNoiseGenerator : MonoBehaviour
    {
        [SerializeField] private float _minNoise = 0.8f;
        [SerializeField] private float _maxNoise = 1f;
        [SerializeField] private float _changeTime = 0.2f;

        private Light2D _light2D;
        private float _fromIntensity;
        private float _toIntensity;
        private float _time;

        public float MaxNoise => _maxNoise;

        private void Awake()
        {
            _light2D = GetComponent<Light2D>();
        }

        private void OnEnable()
        {
            // On enable, both ends start at the light's current intensity, so the first interval
            // holds it steady until the first target is drawn.
            _fromIntensity = _light2D.intensity;
            _toIntensity = _fromIntensity;
            _time = 0f;
        }

        private void Update()
        {
            _time += Time.deltaTime;

            // The timer resets to zero instead of keeping the overshoot. For example, with a 0.2 s
            // interval and frames of 0.15 s and 0.1 s, the second frame resets the timer and shows
            // the old target exactly.
            if (_time >= _changeTime)
            {
                _time = 0f;
                _fromIntensity = _toIntensity;
                _toIntensity = Random.Range(_minNoise, _maxNoise);
            }

            // Mathf.Lerp clamps its factor to [0, 1], so the intensity never passes the target
            // within an interval.
            _light2D.intensity = Mathf.Lerp(_fromIntensity, _toIntensity, _time / _changeTime);
        }
    }
}
