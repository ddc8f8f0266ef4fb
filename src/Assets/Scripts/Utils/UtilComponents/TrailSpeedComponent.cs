/*
 * Scales a TrailRenderer's fade time to the game's animation speed, so a trail covers the same
 * stretch of play at any speed. The speed-1 time is captured once in Awake. It is recomputed on
 * every speed-change event from UiMessenger and on each enable. The registration is removed on
 * destroy.
 */
using Global;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using SceneMain;
using SceneMain.Messengers;
using UnityEngine;
using UnityEngine.UI;

namespace Utils.UtilComponents
{
    [RequireComponent(typeof(TrailRenderer))]
    public class TrailSpeedComponent : EntityPrefab, IConsumer<AnimationSpeedChangedEventArgs>
    {
        [SerializeField]
        private TrailRenderer _trail;

        private float _time_X1;

        private void Awake()
        {
            // The trail time from the inspector is taken as the value for speed 1, and every later
            // value is derived from it.
            _time_X1 = _trail.time;

            UiMessenger.Instance.AnimationSpeedChangedEventHandler.Register(this);
        }

        public void Consume(AnimationSpeedChangedEventArgs eventArgs)
        {
            AnimationSpeedChanged();
        }

        private void OnEnable()
        {
            AnimationSpeedChanged();
        }

        private void AnimationSpeedChanged()
        {
            // With the full-stop-on-pause option on, any speed below 1, not only 0, freezes the
            // trail with infinite lifetime instead of scaling it.
            if (PlayerOptionsManager.Instance.FullStopGameOnPlayerPause && MainController.Instance.AnimationSpeed < 1.0f)
            {
                _trail.time = Mathf.Infinity;
                return;
            }

            // Inverse scaling: a base time of 0.4 at speed 2 gives 0.2, and at speed 0.5 gives
            // 0.8.
            _trail.time = _time_X1 / MainController.Instance.AnimationSpeed;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // The null-conditional lets this run when the messenger has already been destroyed,
            // for example during scene teardown.
            UiMessenger.Instance?.AnimationSpeedChangedEventHandler.Remove(this);
        }
    }
}
