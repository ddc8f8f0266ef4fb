/*
 * Announces a cooldown counter placed on the map under the fixed code
 * MissionEvent.BuildingCooldownCounterCreated, giving its Id, map Location, an icon string and a
 * duration in seconds.
 */
using System;
using Bravator.Core.Common;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;

namespace Bravator.Core.Domain.EventArguments
{
    public class BuildingCooldownCounterCreatedEventArgs : EventArgs, IEventArgs<MissionEvent>
    {
        public MissionEvent EventCode => MissionEvent.BuildingCooldownCounterCreated;

        /// <summary>
        /// The removal event carries only a Guid, so this Id is the value that identifies the
        /// counter later on.
        /// </summary>
        public Guid Id { get; }
        public Point Location { get; }
        public string Icon { get; }
        public float CooldownSeconds { get; }

        public BuildingCooldownCounterCreatedEventArgs(Guid id, Point location, string icon, float cooldownSeconds)
        {
            Id = id;
            Location = location;
            Icon = icon;
            CooldownSeconds = cooldownSeconds;
        }
    }
}
