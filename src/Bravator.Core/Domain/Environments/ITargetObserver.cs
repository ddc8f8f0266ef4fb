/*
 * Exposes the mission's objectives, every target bravators may attack, and a check whether a given
 * target exists.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Environments
{
    public interface ITargetObserver
    {
        List<IAttackTarget> MissionObjectives { get; }
        IEnumerable<IAttackTarget> AllBravatorTargets { get; }
        bool TargetExists(IAttackTarget target);
    }
}
