/*
 * Base component for scene objects that take campaign messages. Awake logs an error when no
 * campaign service is set, and registers itself with the campaign messenger if one exists.
 * OnDestroy removes it again.
 */
using Bravator.Core;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using UnityEngine;

namespace SelectMenu
{
    public class CampaignMonoBehaviour : Global.EntityPrefab, ICampaignConsumer
    {
        public virtual void Awake()
        {
            if (Core.CampaignEnvironment.CampaignService == null)
            {
                Debug.LogError($"CampaignMonoBehaviour object {gameObject.name} requires CampaignService.Instance!");
            }

            Core.CampaignEnvironment.CampaignMessenger?.Register(this);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            
            Core.CampaignEnvironment.CampaignMessenger?.Remove(this);
        }
    }
}
