/*
 * Animates one fog cloud sprite that sways left and right around its start position on every UI
 * tick. Init randomises the sway amplitude, speed, scale and transparency, records the start
 * position and registers for UiTick. OnDestroy removes the registration.
 */
using Global;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Helpers;
using UnityEngine;
using SceneMain.Messengers;

namespace SceneMain.Prefabs
{
    public class FogEffectCloudPrefab : EntityPrefab, IConsumer<UiTickEventArgs, UiEvent>
    {
        [SerializeField] private SpriteRenderer _cloudImage;

        [SerializeField] private float _motionAmplitude;
        [SerializeField] private float _motionSpeed;

        [SerializeField] private int _maxRandomDeviationPercent;

        [SerializeField] private float _maxScaleDeviation;

        private Vector3 _initialPosition;

        private float _randomMotionAmplitude;
        private float _randomMotionSpeed;

        public void Init(Sprite fogSprite, int minTransparencyPercent, int maxTransparencyPercent)
        {
            _randomMotionAmplitude = ApplyRandomDeviation(_motionAmplitude);
            _randomMotionSpeed = ApplyRandomDeviation(_motionSpeed);
            // The local position at Init becomes the centre of the sway, so the cloud has to be
            // placed before Init is called.
            _initialPosition = transform.localPosition;

            transform.localScale =
                new Vector3(
                    RandomHelper.Randomize(1, _maxScaleDeviation),
                    RandomHelper.Randomize(1, _maxScaleDeviation),
                    1
                );

            _cloudImage.sprite = fogSprite;
            _cloudImage.color = GetRandomAlphaColor(minTransparencyPercent, maxTransparencyPercent);

            UiMessenger.Register(UiEvent.UiTick, this);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UiMessenger.Remove(UiEvent.UiTick, this);
        }

        public void Consume(UiTickEventArgs eventArgs)
        {
            var position = _initialPosition;
            // Only x moves: x = start x + amplitude × sin(elapsed × speed). With an amplitude of
            // 0.3 the cloud stays within 0.3 either side of its start.
            position.x += _randomMotionAmplitude * Mathf.Sin(MainController.Instance.TimeSinceStart * _randomMotionSpeed);

            transform.localPosition = position;
        }

        private Color GetRandomAlphaColor(int minFogEffectTransparencyPercent, int maxFogEffectTransparencyPercent)
        {
            var newColor = Color.white;
            // Cast before dividing, so the percent becomes a fraction instead of integer 0; a draw
            // of 40 gives alpha 0.4.
            newColor.a = ((float)RandomHelper.TrueRnd.Next(minFogEffectTransparencyPercent, maxFogEffectTransparencyPercent)) / 100;

            return newColor;
        }

        private float ApplyRandomDeviation(float initialValue)
        {
            // Example: a 20 percent maximum, a draw of 10 and an initial value of 2 give a
            // deviation of 0.2, which is passed to Randomize.
            var deviation = ((float)RandomHelper.TrueRnd.Next(0, _maxRandomDeviationPercent)) / 100 * initialValue;

            return RandomHelper.Randomize(initialValue, deviation);
        }
    }
}
