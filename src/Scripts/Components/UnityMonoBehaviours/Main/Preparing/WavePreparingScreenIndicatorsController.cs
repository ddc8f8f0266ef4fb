/*
 * Keeps on-screen warning indicators for the wave parts that the wave service reports as near, and
 * removes them when a part spawns or its indicator reports it was used. Indicators come from a
 * container keyed by wave-part id and are registered with the shared ScreenIndicatorsController.
 * The set is refreshed on mission init, whenever a wave is added and after each spawn. A spawned
 * part's indicator leaves a particle burst at its position, taken from a small pool of particle
 * systems that return to the pool after one second.
 */
using SceneMain.Components;
using SceneMain.Containers;
using SceneMain.Prefabs.Ui.ScreenIndicators;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using UnityEngine;

namespace SceneMain
{
    public class WavePreparingScreenIndicatorsController : MissionMonoBehaviour, IOnMissionWavePartSpawnedConsumer, IOnMissionInitConsumer
    {
        /// <summary>
        /// Idle particle systems ready for reuse. A system leaves the list while it plays and is
        /// added back one second later, so the pool only grows when bursts overlap.
        /// </summary>
        private readonly List<ParticleSystem> _destroyParticles = new List<ParticleSystem>();

        /// <summary>
        /// Keyed by wave-part id: activation, lookup and deactivation all use WavePart.Id.
        /// </summary>
        private EntityPrefabContainerWithId<WavePreparingScreenIndicator, Guid> _container;
        public Transform IndicatorsContainer;
        public WavePreparingScreenIndicator WavePreparingScreenIndicator;
        public ParticleSystem DestroyParticlePrefab;

        public override void Awake()
        {
            base.Awake();
            // The container is built in Awake, so it exists before OnMissionInit fills it.
            _container = new EntityPrefabContainerWithId<WavePreparingScreenIndicator, Guid>(() => Instantiate(WavePreparingScreenIndicator), IndicatorsContainer);
        }

        public void OnMissionInit()
        {
            TryCreateIndicators();
            // The wave-added handler is attached here, so waves added before OnMissionInit run are
            // only picked up by this first pass.
            Core.MissionEnvironment.MissionMessenger.OnWaveAdded += OnWaveAdded;
        }

        private void OnWaveAdded(Wave wave)
        {
            TryCreateIndicators();
        }

        public void OnMissionWavePartSpawned(WavePart wavePart)
        {
            // The indicator's position is read before deactivation so the burst plays where the
            // indicator was.
            if (_container.TryGetActiveItem(wavePart.Id, out WavePreparingScreenIndicator indicator))
            {
                StartCoroutine(PlayDestroyParticle(indicator.transform.position));
                _container.TryDeactivateItem(wavePart.Id, out WavePreparingScreenIndicator _);
            }

            // The near set is recomputed so parts that have now become near get their indicators.
            TryCreateIndicators();
        }

        private void TryCreateIndicators()
        {
            List<WavePart> waveParts = Core.MissionEnvironment.WaveService.GetNearWaveParts();
            if (waveParts.Any())
            {
                foreach (WavePart wavePart in waveParts)
                {
                    TryCreateWavePreparingIndicator(wavePart);
                }
            }
        }

        private void TryCreateWavePreparingIndicator(WavePart wavePart)
        {
            // When activation fails the part is skipped, so Init, registration and the OnUsed
            // subscription only happen after a successful activation.
            if (!_container.TryActivateItem(wavePart.Id, out WavePreparingScreenIndicator indicator))
            {
                return;
            }

            indicator.Init(wavePart);
            ScreenIndicatorsController.Instance.AddIndicator(indicator);
            // Detached again in IndicatorOnUsed when the indicator reports use.
            indicator.OnUsed += IndicatorOnUsed;
        }

        private void IndicatorOnUsed(object sender, EventArgs e)
        {
            // The sender must be a WavePreparingScreenIndicator; any other sender makes the cast
            // throw.
            WavePreparingScreenIndicator indicator = (WavePreparingScreenIndicator)sender;
            _container.TryDeactivateItem(indicator.WavePartId, out WavePreparingScreenIndicator _);
            indicator.OnUsed -= IndicatorOnUsed;
        }

        private IEnumerator PlayDestroyParticle(Vector3 spawnPosition)
        {
            ParticleSystem currentParticle;
            // A pooled system is reused when one is idle; otherwise a new one is created under
            // IndicatorsContainer.
            if (_destroyParticles.Any())
            {
                currentParticle = _destroyParticles.First();
                _destroyParticles.Remove(currentParticle);
            }
            else
            {
                currentParticle = Instantiate(DestroyParticlePrefab, IndicatorsContainer);
            }

            // Moves the system to the first child position under its parent.
            currentParticle.transform.SetAsFirstSibling();
            currentParticle.transform.position = spawnPosition;
            // Stop before Play makes a reused system restart from the beginning instead of
            // continuing its last run.
            currentParticle.Stop();
            currentParticle.Play();
            // The system returns to the pool after one second, whatever its own duration.
            yield return new WaitForSeconds(1);

            _destroyParticles.Add(currentParticle);
        }

        public void OnDisable()
        {
            // The messenger is only touched while the mission environment is active.
            if (Core.MissionEnvironment.IsActive)
            {
                Core.MissionEnvironment.MissionMessenger.OnWaveAdded -= OnWaveAdded;
            }
        }
    }
}
