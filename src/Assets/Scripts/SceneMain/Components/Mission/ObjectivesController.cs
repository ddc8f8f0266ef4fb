/*
 * Drives the mission objectives panel. At campaign mission start it shows either the boss row or
 * the wave row, chosen by HasBoss. It fills the vault and village rows and subscribes only to the
 * events for the visible row. Each Update method recomputes its counts from the mission services
 * and passes a localized, formatted description and a done flag to its ObjectivePrefab. Vault rows
 * refresh on vault-opened and village rows on village-opened events.
 */
using System.Linq;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData.Enums;
using Bravator.Core.LocalizationData;
using SceneMain.Components;
using UnityEngine;

namespace SceneMain
{
    public class ObjectivesController: 
        MissionMonoBehaviour,
        IOnCampaignMissionStartedConsumer,
        IOnMissionVaultOpenedConsumer,
        IMissionEventConsumer<VillageOpenedEventArgs>
    {
        private const string WaveObjectiveDescriptionKey = "WaveObjectiveDescription";
        private const string VaultObjectiveDescriptionKey = "VaultObjectiveDescription";
        private const string BossObjectiveDescriptionKey = "BossObjectiveDescription";
        private const string VillageObjectiveDescriptionKey = "VillageObjectiveDescription";

        [SerializeField]
        private ObjectivePrefab _wavesObjective;
        
        [SerializeField]
        private ObjectivePrefab _bossObjective;

        [SerializeField]
        private ObjectivePrefab _vaultsObjective;

        [SerializeField]
        private ObjectivePrefab _villageObjective;
        
        public void OnMissionStarted()
        {
            var hasBoss = Core.MissionEnvironment.BossService.HasBoss;
            _bossObjective.gameObject.SetActive(hasBoss);
            _wavesObjective.gameObject.SetActive(!hasBoss);
            
            UpdateVaultObjective();
            UpdateVillageObjective();

            if (hasBoss)
            {
                _bossObjective.UpdateDescription(
                    LocalizationDataManager.Translate(BossObjectiveDescriptionKey));
                
                // The boss row changes only one way: OnBossDefeated fills the box and nothing here
                // empties it.
                Core.MissionEnvironment.MissionMessenger.OnBossDefeated += OnBossDefeated;
            }
            else
            {
                UpdateWaveObjective();
                
                // Wave events are wired only in the no-boss branch, so UpdateWaveObjective never
                // runs on boss missions.
                Core.MissionEnvironment.MissionMessenger.OnWaveDefeated += OnWaveDefeated;
                Core.MissionEnvironment.MissionMessenger.OnWaveAdded += OnWaveAdded;
            }

            Core.MissionEnvironment
                .MissionMessenger
                .Register<VillageOpenedEventArgs>(MissionEvent.VillageOpened, this);
        }

        private void OnWaveAdded(Bravator.Core.Domain.Wave wave)
        {
            UpdateWaveObjective();
        }

        private void OnWaveDefeated(object sender, WaveDefeatedEventArgs e)
        {
            UpdateWaveObjective();
        }

        public void OnMissionVaultOpened(Bravator.Core.Domain.Vault vault)
        {
            UpdateVaultObjective();
        }

        public void Consume(VillageOpenedEventArgs eventArgs)
        {
            UpdateVillageObjective();
        }

        private void OnBossDefeated()
        {
            _bossObjective.Check();
        }

        private void UpdateWaveObjective()
        {
            // Only spawned waves can count as defeated; queued waves add to the total but not to
            // this count.
            var waveDefeated = Core.MissionEnvironment.WaveService.SpawnedWaves
                .Count(x => x.IsDefeated);
            
            // The total is queued plus spawned waves, so it tracks waves added later; e.g. 2
            // defeated among 3 spawned with 2 queued shows 2 of 5, not done.
            var totalWaveCount = Core.MissionEnvironment.WaveService.WavesToSpawn.Count
                                  + Core.MissionEnvironment.WaveService.SpawnedWaves.Count;
            
            var description = 
                string.Format(
                    LocalizationDataManager.Translate(WaveObjectiveDescriptionKey),
                    waveDefeated,
                    totalWaveCount);

            // With no waves, both counts are 0 and the row shows as done.
            var waveIsDone = waveDefeated >= totalWaveCount;
            
            _wavesObjective.UpdateView(description, waveIsDone);
        }

        private void UpdateVaultObjective()
        {
            var totalVaultCount = Core.MissionEnvironment.MissionDataManager.Vaults.Count;
            // A vault counts as opened when IsActive is set; e.g. 1 active of 3 shows 1 of 3, and
            // zero vaults gives 0 >= 0, marking the row done.
            var openedVaultCount = Core.MissionEnvironment.MissionDataManager.Vaults.Values
                .Count(x => x.IsActive);
            
            var description =
                string.Format(
                    LocalizationDataManager.Translate(VaultObjectiveDescriptionKey),
                    openedVaultCount,
                    totalVaultCount);

            var vaultIsDone = openedVaultCount >= totalVaultCount;
            
            _vaultsObjective.UpdateView(description, vaultIsDone);
        }

        
        private void UpdateVillageObjective()
        {
            var totalVillageCount = Core.MissionEnvironment.VillageService.Villages.Count; 
            // Unlike waves and vaults, the template receives only the total and no progress count.
            var description =
                string.Format(
                    LocalizationDataManager.Translate(VillageObjectiveDescriptionKey),
                    totalVillageCount);

            // Done only when every village is non-neutral and on the player's side; an empty
            // village list also compares equal and counts as done.
            var villageIsDone = Core.MissionEnvironment.VillageService.Villages
                .Count(x => !x.IsNeutral && x.IsOnPlayerSide) == totalVillageCount;
            
            _villageObjective.UpdateView(description, villageIsDone);
        }
    }
}
