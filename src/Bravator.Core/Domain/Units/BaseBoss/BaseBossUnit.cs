/*
 * Base for bosses. Each boss sits alone in a squad it creates for itself. It stays inert until
 * Awake is called, and after that it ticks like any other unit and heads for the nearest enemy.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Squads;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.BaseBoss
{
    public abstract class BaseBossUnit : BaseUnit, IBravatorBossUnit, IBravatorUnit
    {
        protected BaseBossUnit(BaseUnitModel data, BravatorBossModel bossModel, Vector2 position) : base(data, position, false)
        {
            BossModel = bossModel;
            var squad = new Squad();
            squad.Add(this);
            Squad = squad;
        }

        public event Action<float> OnCastingProgressChanged;
        public event Action<Vector2> OnTeleported;

        public BravatorBossModel BossModel { get; }
        public bool IsAwake { get; private set; }
        public override StateSet StateSet => StateSet.Bravator;

        public void Awake()
        {
            // Awake runs only once: a second call neither resets anything nor runs Awakened again.
            if (IsAwake)
            {
                return;
            }

            IsAwake = true;
            Awakened();
        }

        protected virtual void Awakened()
        {
            // The entry state comes from the current activity through CreateState, which
            // subclasses override.
            ChangeState(CreateState(Activity));
        }

        public void Teleport(Vector2 position)
        {
            // The 2D y becomes the 3D x and the 2D x becomes z, at height 0; so (3, 5) becomes (5,
            // 0, 3). Listeners receive the original 2D point.
            UpdatePosition(new Vector3(position.y, 0f, position.x));
            OnTeleported?.Invoke(position);
        }

        public override void Tick(float deltaTime, UnitWorld world)
        {
            // Before Awake, all of the base tick logic is skipped.
            if (IsAwake)
            {
                base.Tick(deltaTime, world);
            }
        }

        protected void CastingProgressChanged(float currentPercent)
        {
            OnCastingProgressChanged?.Invoke(currentPercent);
        }

        protected override bool TryFindMoveDirection(UnitWorld world, out Vector3 direction)
        {
            // With no nearest enemy, or no direction from the path service, this reports no move
            // and a zero direction.
            direction = Vector3.zero;
            var goal = world.DamageService.FindNearestEnemy(this);
            return goal != null && world.PathService.TryGetMoveDirection(Position, goal.Position, out direction);
        }
    }
}
