/*
 * Campaign-level messenger with three delivery paths. Enum-coded arguments go through the
 * inherited per-code registry, typed ICampaignConsumer interfaces go through a single collection,
 * and ordinary C# events cover in-game events, crown counts and removed artifacts. Each path
 * delivers synchronously inside the calling method.
 */
using System;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers.CampaignConsumers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Messengers
{
    public class CampaignMessenger : BaseMessenger<MissionEvent>
    {
        private readonly ConsumerCollection<ICampaignConsumer> _consumers = new ConsumerCollection<ICampaignConsumer>();

        public event EventHandler<InGameEventAppearedEventArgs> OnInGameEventAppeared;
        public event EventHandler OnCrownsCountChanged;
        public event EventHandler<ArtifactRemovedEventArgs> OnArtifactRemoved;

        public void Register(ICampaignConsumer consumer)
        {
            _consumers.Add(consumer);
        }

        public void Remove(ICampaignConsumer consumer)
        {
            _consumers.Remove(consumer);
        }

        /// <summary>
        /// Delivers to each registered consumer that implements TConsumer, in registration order,
        /// and skips disposing ones; consumers that implement other interfaces are passed over.
        /// </summary>
        public void Send<TConsumer>(Action<TConsumer> message) where TConsumer : class, ICampaignConsumer
        {
            _consumers.Send(message);
        }

        public void MissionStarted()
        {
            Send<IOnCampaignMissionStartedConsumer>(consumer => consumer.OnMissionStarted());
        }

        /// <summary>
        /// Raises the in-game event with the ShopOpened code and no parameters object.
        /// </summary>
        public void ShopOpened()
        {
            OnInGameEventAppeared?.Invoke(this, new InGameEventAppearedEventArgs(InGameEventCode.ShopOpened, null));
        }

        public void CrownsCountChanged()
        {
            OnCrownsCountChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ArtifactRemoved(string artifactCode)
        {
            OnArtifactRemoved?.Invoke(this, new ArtifactRemovedEventArgs(artifactCode));
        }

        /// <summary>
        /// Clears the per-code snapshots and the typed consumer snapshot, so the next send rebuilds
        /// them.
        /// </summary>
        public override void ResetCache()
        {
            base.ResetCache();
            _consumers.ResetCache();
        }

        /// <summary>
        /// Event codes index the registry by their underlying int value.
        /// </summary>
        protected override int GetIndex(MissionEvent eventEnum) => (int) eventEnum;
    }
}
