/*
 * Mission consumer given an added gold generator, its Point location and an array of alternative
 * locations.
 */
using Bravator.Core.Common;

namespace Bravator.Core.Domain.Messengers.MissionConsumers
{
    public interface IOnMissionGoldGeneratorAddedConsumer : IMissionConsumer
    {
        void OnGoldGeneratorAdded(IGoldGeneratorWithLocation goldGenerator, Point location, Point[] alternativeLocations);
    }
}
