using System;
using System.Collections.Generic;
using Bravator.Core.Common;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.GameData.Models;
using UnityEngine;

namespace Bravator.Core.Domain.Units.BossBrutalkh
{
    public class BossBrutalkhUnit : RegularBossUnit
    {
        private readonly HashSet<Point> _targetLocations = new HashSet<Point>();

        public BossBrutalkhUnit(BaseUnitModel data, BravatorBossModel bossModel, Vector2 position) : base(data, bossModel, position)
        {
            OnStateChanged += (sender, args) =>
            {
                if (Target == null || Activity != UnitActivity.Fighting)
                {
                    return;
                }

                var location = Target.Position;
                TargetCorner = new Corner(location.x, location.y);
                _targetLocations.Clear();
                _targetLocations.UnionWith(TargetCorner.GetConnectedLocation());
                OnAttackStarted?.Invoke();
            };
        }

        public event Action OnAttackStarted;

        public Corner TargetCorner { get; private set; } = new Corner();

        public HashSet<Point> TargetLocations => _targetLocations;
    }
}
