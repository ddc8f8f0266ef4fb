using System.Collections.Generic;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Units;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace Bravator.Core.Domain.Services
{
    public class DamageService
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly List<IAttackTarget> _targets = new List<IAttackTarget>();

        public DamageService(MissionMessenger missionMessenger)
        {
            _missionMessenger = missionMessenger;
        }

        public IReadOnlyList<IAttackTarget> Targets => _targets;

        public void AddTarget(IAttackTarget target)
        {
            if (!_targets.Contains(target))
            {
                _targets.Add(target);
            }
        }

        public void RemoveTarget(IAttackTarget target)
        {
            _targets.Remove(target);
        }

        public IAttackTarget FindNearestEnemy(IAttackTarget attacker, float range)
        {
            IAttackTarget result = null;
            var bestDistance = range;
            foreach (var target in _targets)
            {
                if (target == attacker || target.IsOnPlayerSide == attacker.IsOnPlayerSide || !target.CanBeAttacked)
                {
                    continue;
                }

                var distance = Vector2.Distance(attacker.Position, target.Position);
                if (distance <= bestDistance)
                {
                    bestDistance = distance;
                    result = target;
                }
            }

            return result;
        }

        public IAttackTarget FindNearestEnemy(IAttackTarget attacker)
        {
            return FindNearestEnemy(attacker, float.MaxValue);
        }

        public void Strike(BaseUnit attacker, IAttackTarget target, float damage)
        {
            var damageInfo = new DamageInfo(attacker, damage, DamageType.Missile, attacker.Element, 0f, target.AimPosition);
            _missionMessenger?.EntityDealingHit();
            Damage(target, damageInfo);
        }

        public void Hit(Vector2 hitMapPosition, IDamageInfo damageInfo)
        {
            var position = MapToPosition(hitMapPosition);
            var range = Mathf.Max(damageInfo.AoeRange, 0.5f);
            foreach (var target in _targets.ToArray())
            {
                if (target.CanBeAttacked
                    && (damageInfo.DamageSource == null || target.IsOnPlayerSide != damageInfo.DamageSource.IsOnPlayerSide)
                    && Vector2.Distance(target.Position, position) <= range)
                {
                    Damage(target, damageInfo);
                }
            }
        }

        public void Damage(IAttackTarget target, IDamageInfo damageInfo)
        {
            if (!target.CanBeAttacked)
            {
                return;
            }

            var healthBefore = target is IAliveEntity aliveBefore ? aliveBefore.CurrentHealth : 0;
            target.Damage(damageInfo);
            var dealt = target is IAliveEntity aliveAfter ? healthBefore - aliveAfter.CurrentHealth : 0;
            _missionMessenger?.EntityDamaged(new EntityDamagedEventArgs(target, dealt, damageInfo.Element));
        }

        public static Vector2 MapToPosition(Vector2 mapPosition)
        {
            var difference = mapPosition.x / 0.712f;
            var sum = mapPosition.y / 0.414f;
            return new Vector2((sum - difference) / 2f, (sum + difference) / 2f);
        }
    }
}
