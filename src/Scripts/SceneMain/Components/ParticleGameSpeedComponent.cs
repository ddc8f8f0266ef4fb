/*
 * Keeps this object's particle simulation speed equal to the global animation speed. The speed is
 * applied at Start and again on every animation-speed message from UiMessenger, and the component
 * unregisters on destroy.
 */
using Global;
using Bravator.Core.Domain.Messengers;
using SceneMain.Messengers;
using UnityEngine;

namespace SceneMain.Components
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleGameSpeedComponent : EntityPrefab, IConsumer<AnimationSpeedChangedEventArgs>
    {
        private ParticleSystem _particleSystem;

        private void Start()
        {
            _particleSystem = GetComponent<ParticleSystem>();

            UiMessenger.Instance.AnimationSpeedChangedEventHandler.Register(this);

            AnimationSpeedChanged(MainController.Instance.AnimationSpeed);
        }

        public void Consume(AnimationSpeedChangedEventArgs eventArgs)
        {
            // The message's arguments are ignored; the current speed is read from MainController
            // instead.
            AnimationSpeedChanged(MainController.Instance.AnimationSpeed);
        }

        private void AnimationSpeedChanged(float animationSpeed)
        {
            var main = _particleSystem.main;
            main.simulationSpeed = animationSpeed;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UiMessenger.Instance?.AnimationSpeedChangedEventHandler.Remove(this);
        }
    }
}
