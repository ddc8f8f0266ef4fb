/*
 * Shorthand for a consumer of MissionEvent-coded arguments; it adds no members.
 */
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.Messengers
{
    public interface IMissionEventConsumer<in TEventArgs> : IConsumer<TEventArgs, MissionEvent>
        where TEventArgs : IEventArgs<MissionEvent>
    {
    }
}
