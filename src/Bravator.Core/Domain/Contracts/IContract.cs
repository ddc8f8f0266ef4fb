/*
 * A bounty contract with priority, a set of participating units and slot limits, perks for
 * participants, and an event when priority changes.
 */
using System;
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Contracts
{
    public interface IContract
    {
        int Bounty { get; }
        int Priority { get; }
        HashSet<IUnit> Participants { get; }
        int FreeParticipantSlots { get; }
        int MaxActualNumberOfParticipants { get; }
        int MaxTotalNumberOfParticipants { get; }
        List<Perk> ParticipantPerks { get; }
        event Action OnPriorityChanged;
    }
}
