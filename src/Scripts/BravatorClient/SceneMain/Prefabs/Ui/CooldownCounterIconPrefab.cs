/*
 * Counts a cooldown down on a UI icon. Init sets the sprite, resets both times and fills the bar.
 * The component registers for UI ticks when it wakes and unregisters when destroyed. Each tick
 * shrinks the remaining time by game speed times frame time.
 */
using System;
using Bravator.Core.Domain.Messengers;
using SceneMain.Messengers;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Object = UnityEngine.Object;

namespace SceneMain.Prefabs.Ui
{
    public class CooldownCounterIconPrefab : Global.EntityPrefab,
        IConsumer<UiTickEventArgs, UiEvent>
    {
        [SerializeField] private Image _progressBar;
        [SerializeField] private Image _icon;

        private float _runningTime;
        private float _remainingTime;

        public event EventHandler<EventArgs> OnUsed;

        public void Init(Guid id, Vector2 location, Sprite icon, float runningTime)
        {
            base.Init();

            Id = id;
            transform.position = location;
            _icon.sprite = icon;
            _icon.gameObject.SetActive(icon != null);
            _runningTime = runningTime;
            _remainingTime = runningTime;
            _progressBar.fillAmount = 1;
        }

        private void Awake()
        {
            UiMessenger.Register(UiEvent.UiTick, this);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            UiMessenger.Remove(UiEvent.UiTick, this);
        }

        /// <summary>
        /// With 10 seconds of running time, speed 2 and a 0.5 second frame, remaining drops to 9
        /// and the bar to 0.9. Once remaining falls below zero, OnUsed is raised on this and every
        /// later tick until Init resets the times.
        /// </summary>
        public void Consume(UiTickEventArgs eventArgs)
        {
            if (_remainingTime < 0)
            {
                OnUsed?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                var speed = MainController.Instance.GameSpeed;
                _remainingTime -= (speed * Time.deltaTime);
                _progressBar.fillAmount = _remainingTime / _runningTime;
            }
        }
    }
}
