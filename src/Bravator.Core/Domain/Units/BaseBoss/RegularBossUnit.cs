/*
 * Runs the boss cycle from Tick on a single timer, which every phase change resets. Hide records
 * the corner to appear at. Prepare moves there and fixes the jump corner and its tiles. Jump moves
 * to that corner and strikes player-side targets on those tiles. Each phase change rebuilds the
 * published state through CreateState, which derived bosses may override, and OnHided and
 * OnUnHided mark when the boss is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Common;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.BaseBoss
{
    // An awake regular boss goes round three phases, each as long as its cast time: hidden (Idle) it reserves the corner
    // where it shows itself; there it prepares its jump (Preparing) toward its nearest target, at most its attack range far;
    // then it lands on the target corner and strikes what stands on its four tiles (Attacking), and hides again.
    public abstract class RegularBossUnit : BaseBossUnit, IRegularBossUnit
    {
        /// <summary>
        /// Filled in Prepare and read in Jump, so it keeps the last jump's tiles until the next
        /// Prepare.
        /// </summary>
        private readonly HashSet<Point> _targetLocations = new HashSet<Point>();
        private RegularBossStateCode _phase = RegularBossStateCode.Idle;
        /// <summary>
        /// Counts seconds in the current phase, and SetPhase and a failed Prepare set it back to 0.
        /// </summary>
        private float _phaseTime;

        protected RegularBossUnit(BaseUnitModel data, BravatorBossModel bossModel, Vector2 position) : base(data, bossModel, position)
        {
        }

        public event Action OnHided;
        public event Action OnUnHided;

        public Corner ReservedCorner { get; private set; } = new Corner();
        public Corner TargetCorner { get; private set; } = new Corner();
        public HashSet<Point> TargetLocations => _targetLocations;
        /// <summary>
        /// Never below one second, so a cast time of 0.4, or data that isn't a BravatorModel, both
        /// give 1.
        /// </summary>
        private float PhaseSec => Mathf.Max(1f, (Data as BravatorModel)?.CastTimeSec ?? 0f);

        protected override void Awakened()
        {
            // Starts the cycle in Idle, with the reserved corner taken from the current position.
            Hide();
        }

        public override void Tick(float deltaTime, UnitWorld world)
        {
            // While asleep, dead or disposing, the timer doesn't advance.
            if (!IsAwake || AliveState != Enums.AliveState.Alive || IsDisposing)
            {
                return;
            }

            _phaseTime += deltaTime;
            if (_phase == RegularBossStateCode.Attacking)
            {
                if (_phaseTime >= PhaseSec)
                {
                    Hide();
                }
            }
            else if (_phase == RegularBossStateCode.Preparing)
            {
                // Reports the fraction of the phase elapsed, so 1.5 s into a 3 s phase reports
                // 0.5.
                CastingProgressChanged(Mathf.Min(1f, _phaseTime / PhaseSec));
                if (_phaseTime >= PhaseSec)
                {
                    Jump(world);
                }
            }
            else if (_phaseTime >= PhaseSec)
            {
                // Because a failed Prepare restarts the timer, the search repeats every PhaseSec.
                Prepare(world);
            }
        }

        protected override IState CreateState(UnitActivity activity)
        {
            // While asleep the state is Disabled, whatever the stored phase is.
            return new UnitState<RegularBossStateCode>(IsAwake ? _phase : RegularBossStateCode.Disabled);
        }

        private void Hide()
        {
            // After a jump the position is the target corner, so the boss next appears where it
            // landed.
            ReservedCorner = ToCorner(Position);
            SetPhase(RegularBossStateCode.Idle);
            OnHided?.Invoke();
        }

        private void Prepare(UnitWorld world)
        {
            var target = world.DamageService.FindNearestEnemy(this);
            if (target == null)
            {
                // With no enemy the boss stays Idle and searches again after another full phase.
                _phaseTime = 0f;
                return;
            }

            Teleport(new Vector2(ReservedCorner.X, ReservedCorner.Y));
            var toTarget = target.Position - Position;
            // The vector toTarget is measured from the reserved corner. Example: from (0.5, 0.5)
            // to a target at (10, 0.5) with AttackRange 4, the distance 9.5 is over range, so the
            // corner becomes (4.5, 0.5).
            TargetCorner = ToCorner(toTarget.magnitude <= AttackRange ? target.Position : Position + toTarget.normalized * AttackRange);
            _targetLocations.Clear();
            // Replaces the tiles kept from the previous jump.
            _targetLocations.UnionWith(TargetCorner.GetConnectedLocation());
            OnUnHided?.Invoke();
            SetPhase(RegularBossStateCode.Preparing);
        }

        private void Jump(UnitWorld world)
        {
            Teleport(new Vector2(TargetCorner.X, TargetCorner.Y));
            // Targets are collected into an array before any strike, so striking never runs inside
            // the enumeration of Targets.
            var struck = world.DamageService.Targets
                .Where(x => x.IsOnPlayerSide && x.CanBeAttacked
                    && _targetLocations.Contains(new Point(Mathf.RoundToInt(x.Position.x), Mathf.RoundToInt(x.Position.y))))
                .ToArray();
            // The Attacking state is published before any damage is dealt.
            SetPhase(RegularBossStateCode.Attacking);
            foreach (var target in struck)
            {
                world.DamageService.Strike(target, new DamageInfo(this, AttackDamage, DamageType.Area, Element, 0f, target.AimPosition));
            }
        }

        private void SetPhase(RegularBossStateCode phase)
        {
            _phase = phase;
            _phaseTime = 0f;
            // Routing through CreateState lets overriding subclasses publish their own code for
            // the new phase.
            ChangeState(CreateState(Activity));
        }

        private static Corner ToCorner(Vector2 position)
        {
            // Snaps to the centre of the tile below and to the left, so (2.3, -0.7) becomes (2.5,
            // -0.5).
            return new Corner(Mathf.Floor(position.x) + 0.5f, Mathf.Floor(position.y) + 0.5f);
        }
    }
}
