/*
 * Keeps the attached Animator's playback speed equal to the global AnimationSpeed on
 * MainController. Start applies the speed once and registers for speed-change messages, each
 * message applies it again, and OnDestroy unregisters.
 */
using Global;
using Bravator.Core.Domain.Messengers;
using SceneMain;
using SceneMain.Messengers;
using UnityEngine;

namespace Utils.UtilComponents
{
    using Animator = UnityEngine.Animator;
    [RequireComponent(typeof(Animator))]
    public class AnimatorSpeedComponent : EntityPrefab, IConsumer<AnimationSpeedChangedEventArgs>
    {
        /// <summary>
        /// Cached in Start; RequireComponent ensures an Animator sits on the same object.
        /// </summary>
        private Animator _animator;

        public void Start()
        {
         _animator = GetComponent<Animator>();
         _animator.speed = MainController.Instance.AnimationSpeed;
            UiMessenger.Instance.AnimationSpeedChangedEventHandler.Register(this);
        }

        public void Consume(AnimationSpeedChangedEventArgs eventArgs)
        {
            // Reads the current value from MainController rather than from the event arguments.
            _animator.speed = MainController.Instance.AnimationSpeed;
        }

        public void EnableAnimatorSpeedComponent()
        {
            enabled = true;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UiMessenger.Instance?.AnimationSpeedChangedEventHandler.Remove(this);
        }
    }
}
