/*
 * Places portals on the map when the mission messenger reports that one has spawned. Start builds
 * a reusable container whose factory instantiates the serialized portal prefab, then registers for
 * the portal-spawned event. Each event takes an item through ActivateItem and initialises it with
 * the portal data. OnDestroy removes the registration only while the mission environment is still
 * active.
 */
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using SceneMain.Components;
using SceneMain.Containers;
using SceneMain.Prefabs;
using UnityEngine;
using Utils;

namespace SceneMain
{
    public class BravatorPortalController : MissionMonoBehaviour,
        IMissionEventConsumer<BravatorPortalSpawnedEventArgs>
    {
        [SerializeField]
        private BravatorPortalPrefab _bravatorPortalPrefab;
        private ReusableEntityPrefabContainer<BravatorPortalPrefab> _portalsContainer;

        private void Start()
        {
            _portalsContainer =
                new ReusableEntityPrefabContainer<BravatorPortalPrefab>(
                    () => Instantiate(_bravatorPortalPrefab), null);

            Core
                .MissionEnvironment
                .MissionMessenger.Register<BravatorPortalSpawnedEventArgs>(
                    MissionEvent.BravatorPortalSpawned, this);
        }

        public void Consume(BravatorPortalSpawnedEventArgs eventArgs)
        {
            _portalsContainer.ActivateItem().Init(eventArgs.BravatorPortal);
        }
        
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (Core.MissionEnvironment.IsActive)
            {
                Core
                    .MissionEnvironment
                    .MissionMessenger
                    .Remove(MissionEvent.BravatorPortalSpawned, this);
            }
        }
    }
}
