/*
 * When a wave part spawns, attaches a head indicator to that part's lead unit. It resolves the
 * unit through BravatorController's wave lookup, which throws for unknown ids. It then looks for
 * an active container entity with the same id and parents a new BravatorHead to it, initialised
 * with the wave part; if no entity matches, nothing is created.
 */
using System.Linq;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using SceneMain.Components;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SceneMain
{ 
    public class BravatorHeadController: MissionMonoBehaviour, IOnMissionWavePartSpawnedConsumer
    {
        public BravatorHead BravatorItemPrefab;

        public void OnMissionWavePartSpawned(WavePart wave)
        {
            var bravator = MainController.Instance.BravatorController.GetWaveBravatorByBravatorId(wave.HeadBravator.Id);
            var bravatorPrefab = MainController.Instance.BravatorContainer.ActiveEntities
                .FirstOrDefault(x => x.Id == bravator.Id);

            if (bravatorPrefab != null)
            {
                var bravatorHead = Object.Instantiate(BravatorItemPrefab, bravatorPrefab.transform);
                bravatorHead.Init(wave);
            }
        }
    }
}
