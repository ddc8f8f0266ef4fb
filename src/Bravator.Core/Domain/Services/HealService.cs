/*
 * Heals every healable target on the healer's side within range of a map position, taking the
 * targets from the damage service.
 */
using System.Collections.Generic;
using Bravator.Core.Domain.Interfaces;
using UnityEngine;

namespace Bravator.Core.Domain.Services
{
    public class HealService : IHealService
    {
        private readonly DamageService _damageService;

        public HealService(DamageService damageService)
        {
            _damageService = damageService;
        }

        public void HealAtPosition(Vector2 mapPosition, IHealInfo healInfo)
        {
            var position = DamageService.MapToPosition(mapPosition);
            // Range never drops below 0.5, so a zero-range heal still reaches a target standing at
            // the point.
            var range = Mathf.Max(healInfo.AoeRange, 0.5f);
            // A missing heal source counts as the player's side.
            var sourceSide = healInfo.HealSource?.IsOnPlayerSide ?? true;
            // Works on a copy so healing that changes the target list cannot break the loop.
            var targets = new List<IAttackTarget>(_damageService.Targets);
            foreach (var target in targets)
            {
                if (target is IHealTarget healTarget
                    && healTarget.CanBeHealed
                    && target.IsOnPlayerSide == sourceSide
                    && Vector2.Distance(target.Position, position) <= range)
                {
                    healTarget.Heal(healInfo);
                }
            }
        }
    }
}
