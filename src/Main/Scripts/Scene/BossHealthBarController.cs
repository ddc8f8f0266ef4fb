/*
 * Shows a boss health bar. At mission init it subscribes to boss awakening and mission end, but
 * only when the mission has a boss. When the boss awakens, it binds the bar to the boss unit, sets
 * the fill, fades the bar in and then follows the boss's health and state changes. When the
 * mission finishes, the bar is hidden.
 */
using System;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData.Enums;
using SceneMain.Components;
using SceneMain.Prefabs.Ui;
using UnityEngine;

namespace SceneMain
{
    public class BossHealthBarController : MissionMonoBehaviour, IOnMissionInitConsumer
    {
        [SerializeField]
        private BossHealthBarPrefab _bossHealthBarPrefab;

        private IBravatorBossUnit _boss;
        /// <summary>
        /// Fade-in duration, in seconds, passed to AppearWithFade.
        /// </summary>
        private const float SecondsToAppear =  7f;

        public void OnMissionInit()
        {
            if (Core.MissionEnvironment.BossService.HasBoss)
            {
                Core.MissionEnvironment.MissionMessenger.OnBossAwakened += OnBossAwakened;
                MainController.Instance.OnMissionFinished += OnMissionFinished;
            }
        }

        private void OnDisable()
        {
            // The null check covers disabling after the mission messenger is gone. Removing
            // handlers that were never added, as happens with no boss, does nothing for C# events.
            if (Core.MissionEnvironment.MissionMessenger != null)
            {
                Core.MissionEnvironment.MissionMessenger.OnBossAwakened -= OnBossAwakened;
                MainController.Instance.OnMissionFinished -= OnMissionFinished;
            }
        }

        private void OnBossAwakened()
        {
            _boss = Core.MissionEnvironment.BossService.BossUnit;
            _bossHealthBarPrefab.Init(_boss);
            // The first fill uses current and maximum health before activation, so a boss that is
            // already damaged appears at its real level.
            _bossHealthBarPrefab.UpdateHealthFillAmount(_boss.CurrentHealth, _boss.Health);
            _bossHealthBarPrefab.gameObject.SetActive(true);
            _bossHealthBarPrefab.AppearWithFade(SecondsToAppear);
            _boss.OnCurrentHealthChanged += OnBossHealthChanged;
            // From here on, the bar follows both health changes and state changes of this boss.
            _boss.OnStateChanged += _boss_OnStateChanged;
        }

        private void _boss_OnStateChanged(object sender, StateChangedEventArgs e)
        {
            _bossHealthBarPrefab.UpdateView();
        }

        private void OnMissionFinished()
        {
            _bossHealthBarPrefab.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reads both values from the stored boss rather than from the event arguments, which carry
        /// none.
        /// </summary>
        private void OnBossHealthChanged(object sender, EventArgs e)
        {
            _bossHealthBarPrefab.UpdateHealthFillAmount(_boss.CurrentHealth, _boss.Health);
        }
    }
}
