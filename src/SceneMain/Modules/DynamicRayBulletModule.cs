/*
 * Ray bullet module for a unit whose shot origin depends on which way it faces: the four
 * directional offsets are looked up once for the unit type, each strike picks the offset for the
 * current direction, and Rotated moves a bullet that is already live to the new offset.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using UnityEngine;

namespace SceneMain.Modules
{
    public class DynamicRayBulletModule : BaseRayBulletModule
    {
        private readonly Vector3 _topBulletOffset;
        private readonly Vector3 _rightBulletOffset;
        private readonly Vector3 _bottomBulletOffset;
        private readonly Vector3 _leftBulletOffset;

        /// <inheritdoc />
        public DynamicRayBulletModule(UnitType unitType)
        {
            _topBulletOffset = Helpers.PrefabHelper.GetUnitBulletOffset(unitType, Direction.Top);
            _rightBulletOffset = Helpers.PrefabHelper.GetUnitBulletOffset(unitType, Direction.Right);
            _bottomBulletOffset = Helpers.PrefabHelper.GetUnitBulletOffset(unitType, Direction.Bottom);
            _leftBulletOffset = Helpers.PrefabHelper.GetUnitBulletOffset(unitType, Direction.Left);
        }

        public void OnStrike(Guid callerId, IArrowInfo arrowInfo, ITarget target, Direction direction)
        {
            OnStrikeInner(callerId, arrowInfo, target, GetBulletOffset(direction));
        }

        /// <summary>
        /// Does nothing when no bullet is live, so a rotation between strikes only costs the offset
        /// lookup.
        /// </summary>
        public void Rotated(Direction direction)
        {
            TryChangeBulletPrefabOffset(GetBulletOffset(direction));
        }

        /// <summary>
        /// A Direction value other than the four sides throws ArgumentOutOfRangeException, from
        /// both OnStrike and Rotated.
        /// </summary>
        private Vector3 GetBulletOffset(Direction direction)
        {
            return direction switch
            {
                Direction.Top => _topBulletOffset,
                Direction.Right => _rightBulletOffset,
                Direction.Bottom => _bottomBulletOffset,
                Direction.Left => _leftBulletOffset,
                _ => throw new ArgumentOutOfRangeException(nameof(direction), direction, null)
            };
        }
    }
}
