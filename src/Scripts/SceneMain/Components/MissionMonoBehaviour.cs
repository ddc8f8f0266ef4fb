/*
 * Base for scene components that need mission messages and a per-UI-tick update. Awake registers
 * with the mission messenger and with UiMessenger. Deactivate, which OnDestroy also calls, removes
 * both registrations. Each tick is forwarded to the OnUpdate override.
 */
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using SceneMain.Messengers;
using SelectMenu;
using UnityEngine;

namespace SceneMain.Components
{
    public abstract class MissionMonoBehaviour : CampaignMonoBehaviour, IMissionConsumer, IConsumer<UiTickEventArgs, UiEvent>
    {
        public override void Awake()
        {
            // Outside the main scene there is no mission service; this is logged, and the
            // null-conditional registration below then does nothing.
            if(Core.MissionEnvironment.MissionService == null)
            {
                Debug.LogError($"MissionMonoBehaviour object {gameObject.name} can be placed on Main scene only!");
            }
            Core.MissionEnvironment.MissionMessenger?.Register(this);
            UiMessenger.Register(UiEvent.UiTick, this);
            base.Awake();
        }

        public void Consume(UiTickEventArgs eventArgs)
        {
            OnUpdate();
        }

        protected virtual void OnUpdate(){}

        public override void OnDestroy()
        {
            Deactivate();
            base.OnDestroy();
        }

        public override void Deactivate()
        {
            base.Deactivate();

            Core.MissionEnvironment.MissionMessenger?.Remove(this);
            UiMessenger.Remove(UiEvent.UiTick, this);
        }
    }
}
