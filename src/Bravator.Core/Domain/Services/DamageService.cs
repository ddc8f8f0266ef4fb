/*
 * Handles combat: it holds attackable targets, finds the nearest enemy, fires towers on each tick
 * and applies single-target or area damage. Targets come from the messenger subscriptions set up
 * in the constructor and from AddTarget, joined with the observer's Bravator targets when an
 * observer is given. All damage goes through Damage, which measures the health lost and reports it
 * to the messenger. Strike also reports the hit first.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain.Buildings.TowerBuilding;
using Bravator.Core.Domain.Environments;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace Bravator.Core.Domain.Services
{
    public class DamageService : ITickable
    {
        private readonly MissionMessenger _missionMessenger;
        private readonly ITargetObserver _targetObserver;
        private readonly List<IAttackTarget> _targets = new List<IAttackTarget>();
        /// <summary>
        /// Seconds left before each tower may fire again. A tower with no entry counts as 0, so it
        /// is ready to fire.
        /// </summary>
        private readonly Dictionary<Tower, float> _towerCooldowns = new Dictionary<Tower, float>();

        public DamageService(MissionMessenger missionMessenger, ITargetObserver targetObserver)
        {
            _missionMessenger = missionMessenger;
            _targetObserver = targetObserver;
            if (missionMessenger != null)
            {
                missionMessenger.OnTowerAdded += AddTarget;
                // Only buildings that are IAttackTarget and on the player's side are added here.
                // Towers come in through OnTowerAdded.
                missionMessenger.OnBuildingAdded += (sender, args) =>
                {
                    if (args.Building is IAttackTarget target && target.IsOnPlayerSide)
                    {
                        AddTarget(target);
                    }
                };
            }
        }

        /// <summary>
        /// Union drops a target that is both registered here and reported by the observer. The
        /// sequence is built again on each read.
        /// </summary>
        public IEnumerable<IAttackTarget> Targets =>
            _targetObserver == null ? _targets : _targets.Union(_targetObserver.AllBravatorTargets);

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
            // Starting the best distance at range means only targets within range can win. Because
            // the test is <=, a tie goes to the later target.
            var bestDistance = range;
            foreach (var target in Targets)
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

        public void Tick(float deltaTime)
        {
            foreach (var tower in Targets.OfType<Tower>().ToArray())
            {
                // The cooldown drops by deltaTime on each tick. For example, 0.3 left with
                // deltaTime 0.5 gives -0.2, so the tower may fire.
                var cooldown = (_towerCooldowns.TryGetValue(tower, out var value) ? value : 0f) - deltaTime;
                var enemy = tower.CanBeAttacked
                    ? FindNearestEnemy(tower, tower.GetAttributeValue<float>(AttributeEnum.AttackRange))
                    : null;
                tower.InAggressionMode = enemy != null;
                var damage = tower.GetAttributeValue<float>(AttributeEnum.Damage);
                if (enemy != null && damage > 0 && cooldown <= 0f)
                {
                    // The cooldown is the inverse of attack speed, with speed clamped to at least
                    // 0.01. Speed 2 gives 0.5 seconds, and speed 0 gives 100 seconds.
                    cooldown = 1f / Mathf.Max(0.01f, tower.GetAttributeValue<float>(AttributeEnum.AttackSpeed));
                    var damageInfo = new TowerArrowDamageInfo(tower, damage, enemy.AimPosition);
                    tower.ShowStrike(enemy, damageInfo);
                    Strike(enemy, damageInfo);
                }

                // Negative leftovers are stored as 0, so a long frame cannot save up extra shots.
                _towerCooldowns[tower] = Mathf.Max(cooldown, 0f);
            }
        }

        public void Strike(IAttackTarget target, IDamageInfo damageInfo)
        {
            _missionMessenger?.EntityDealingHit();
            Damage(target, damageInfo);
        }

        public void Hit(Vector2 hitMapPosition, IDamageInfo damageInfo)
        {
            var position = MapToPosition(hitMapPosition);
            // The area never shrinks below 0.5, so a hit with no area can still reach a target
            // near the point.
            var range = Mathf.Max(damageInfo.AoeRange, 0.5f);
            foreach (var target in Targets.ToArray())
            {
                // With no damage source, either side is hit. Otherwise only the side opposite the
                // source takes damage.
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

            // Damage dealt is the drop in health. Targets that are not IAliveEntity report 0.
            var healthBefore = target is IAliveEntity aliveBefore ? aliveBefore.CurrentHealth : 0;
            target.Damage(damageInfo);
            var dealt = target is IAliveEntity aliveAfter ? healthBefore - aliveAfter.CurrentHealth : 0;
            _missionMessenger?.EntityDamaged(new EntityDamagedEventArgs(target, dealt, damageInfo.Element));
        }

        public static Vector2 MapToPosition(Vector2 mapPosition)
        {
            // Undoes map.x = (y - x) * 0.712 and map.y = (x + y) * 0.414. For example, map (0.712,
            // 0.414) gives difference 1 and sum 1, which yields position (0, 1).
            var difference = mapPosition.x / 0.712f;
            var sum = mapPosition.y / 0.414f;
            return new Vector2((sum - difference) / 2f, (sum + difference) / 2f);
        }
    }
}
