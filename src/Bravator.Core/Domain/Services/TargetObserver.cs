/*
 * Keeps the set of attack targets and the list of mission objective buildings, and raises
 * OnMissionObjectiveLost when an objective is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.Interfaces;

namespace Bravator.Core.Domain.Services
{
    public class TargetObserver : ITargetObserver
    {
        private readonly HashSet<IAttackTarget> _targets = new HashSet<IAttackTarget>();

        public event Action<IAttackTarget> OnMissionObjectiveLost;

        public List<IAttackTarget> MissionObjectives { get; } = new List<IAttackTarget>();

        /// <summary>
        /// The filter runs on each enumeration, so changes to a target's side or attackability show
        /// up without re-adding it.
        /// </summary>
        public IEnumerable<IAttackTarget> AllBravatorTargets => _targets.Where(x => x.IsOnPlayerSide && x.CanBeAttacked);

        public void AddMissionObjective(BaseBuilding building)
        {
            MissionObjectives.Add(building);
            AddTarget(building);
            // A new handler is attached on every call, so the same building added twice raises the
            // event twice. The target set ignores the duplicate.
            building.OnDestroyed += (_, _) => OnMissionObjectiveLost?.Invoke(building);
        }

        public void AddTarget(IAttackTarget target)
        {
            _targets.Add(target);
        }

        public void RemoveTarget(IAttackTarget target)
        {
            _targets.Remove(target);
        }

        public bool TargetExists(IAttackTarget target)
        {
            // A target that was removed from the set, or that can no longer be attacked, counts as
            // not existing.
            return target != null && _targets.Contains(target) && target.CanBeAttacked;
        }
    }
}
