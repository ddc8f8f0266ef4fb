/*
 * Keeps the mission's statuses keyed by code and tells messenger consumers when a status appears
 * or grows.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;

namespace Bravator.Core.Domain.Environments
{
    public class StatusObserver
    {
        private readonly MissionMessenger _messenger;

        public StatusObserver(MissionMessenger messenger)
        {
            _messenger = messenger;
        }

        public Dictionary<string, Status> MissionStatuses { get; } = new Dictionary<string, Status>();

        public Status AddOrIncrease(string code, string image, string title, string description)
        {
            // A repeated code only raises the existing counter; its image, title and description
            // stay as first given. The first call sends an added notice with counter 1, and the
            // second sends an updated notice with counter 2.
            if (MissionStatuses.TryGetValue(code, out var status))
            {
                status.Counter++;
                _messenger.Send<IOnMissionStatusUpdatedConsumer>(x => x.OnStatusUpdated(status));
                return status;
            }
            status = new Status(code, image, title, description, 1);
            MissionStatuses.Add(code, status);
            _messenger.Send<IOnMissionStatusAddedConsumer>(x => x.OnStatusAdded(status));
            return status;
        }
    }
}
