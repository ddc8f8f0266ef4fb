/*
 * Shows a screen indicator each time a wave part spawns. Instances come from a reusable pool under
 * IndicatorsContainer, and each one is registered with the shared ScreenIndicatorsController.
 */
using SceneMain.Components;
using SceneMain.Containers;
using SceneMain.Prefabs.Ui;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using UnityEngine;

namespace SceneMain
{
    public class WaveSpawnedScreenIndicatorsController : MissionMonoBehaviour, IOnMissionWavePartSpawnedConsumer
    {
        private ReusableEntityPrefabContainer<WaveSpawnedScreenIndicator> _container;
        public Transform IndicatorsContainer;
        public WaveSpawnedScreenIndicator WaveSpawnedIndicator;

        public override void Awake()
        {
            base.Awake();
            // The pool is built in Awake, before any spawn notification arrives.
            _container = new ReusableEntityPrefabContainer<WaveSpawnedScreenIndicator>(() => Instantiate(WaveSpawnedIndicator), IndicatorsContainer);
        }

        public void OnMissionWavePartSpawned(WavePart wavePart)
        {
            // Each spawn activates a new or recycled indicator; this class never deactivates them
            // itself.
            WaveSpawnedScreenIndicator indicator = _container.ActivateItem();
            indicator.Init(wavePart);
            ScreenIndicatorsController.Instance.AddIndicator(indicator);
        }
    }
}
