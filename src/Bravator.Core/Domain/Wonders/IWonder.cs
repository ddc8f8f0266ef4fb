/*
 * Common wonder contract: a bounty, a mutable participant set and a nullable participant limit.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Wonders
{
    public interface IWonder
    {
        int Bounty { get; }
        HashSet<IUnit> Participants { get; }
        int? ParticipantsLimit { get; }
    }
}
