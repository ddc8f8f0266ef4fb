/*
 * A regular boss that also announces the start of each of its attacks.
 */
using System;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.BossBrutalkh
{
    public class BossBrutalkhUnit : RegularBossUnit
    {
        public BossBrutalkhUnit(BaseUnitModel data, BravatorBossModel bossModel, Vector2 position) : base(data, bossModel, position)
        {
            // It listens to its own state changes: entering the Attacking code raises
            // OnAttackStarted once per entry, and other codes or state types are ignored.
            OnStateChanged += (sender, args) =>
            {
                if (args.State is UnitState<RegularBossStateCode> { Code: RegularBossStateCode.Attacking })
                {
                    OnAttackStarted?.Invoke();
                }
            };
        }

        public event Action OnAttackStarted;
    }
}
