/*
 * Mission consumer given a gold generator with location after it changes.
 */
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionGoldGeneratorChangedConsumer : IMissionConsumer
    {
        void OnGoldGeneratorChanged(IGoldGeneratorWithLocation goldGenerator);
    }
}
