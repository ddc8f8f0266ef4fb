/*
 * Shows a giga unit in 2D and manages a laser line attack tied to its state. Init subscribes to
 * state changes and builds the animator manager that the base class reads through AnimatorManager.
 * The state handler reads the unit's current StateSet to decide which state code type to cast to.
 * It spawns a line AoE bullet in the berserk set and deactivates that bullet when the default set
 * returns to Base. Rotation and spawning both reposition the laser's shot offset from the facing
 * direction.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.GigaBravator;
using Bravator.Core.GameData.Enums;
using SceneMain.Components.Animations;
using SceneMain.Messengers;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public class GigaBravatorPrefab2D : BaseBravatorUnitPrefab2D
    {
        private const float LaserOffsetX = 0.175f;
        private GigaBravatorUnit _unit;
        private LineAoEBulletPrefab _laserBullet;
        
        private IAnimatorManager _animator;

        protected override IAnimatorManager AnimatorManager => _animator;

        public override void Init(IUnit entity)
        {
            base.Init(entity);
            _unit = (GigaBravatorUnit)entity;
            _unit.OnStateChanged += UnitOnStateChanged;
            // Built after base.Init, so AnimatorManager returns null until Init has run.
            _animator = new GigaBravatorAnimatorManager(_unit, Image, this);
        }

        public override void RotateUnit(Direction direction)
        {
            base.RotateUnit(direction);
            LaserOffsetUpdate();
        }

        private void UnitOnStateChanged(object sender, Bravator.Core.Domain.EventArguments.StateChangedEventArgs e)
        {
            switch (_unit.StateSet)
            {
                case StateSet.Bravator:
                    // The cast throws if the state does not carry the default unit state code
                    // type.
                    if (((IState<Bravator.Core.Domain.Units.DefaultBravator.DefaultBravatorUnitStateCode>)e.State).Code != Bravator.Core.Domain.Units.DefaultBravator.DefaultBravatorUnitStateCode.Base)
                        break;
                    if (_laserBullet != null)
                    {
                        _laserBullet.Deactivate();
                        _laserBullet = null;
                    }
                    break;
                case StateSet.BerserkGigaBravator:
                    // Spawns only when no laser is held, so later non-Attack states in the berserk
                    // set keep the first bullet rather than spawning more.
                    if (((IState<Bravator.Core.Domain.Units.BerserkGigaBravatorBehavior.BerserkGigaBravatorUnitStateCode>)e.State).Code != Bravator.Core.Domain.Units.BerserkGigaBravatorBehavior.BerserkGigaBravatorUnitStateCode.Attack &&
                        _laserBullet == null)
                    {
                        ArrowController.SpawnLineAoe(AimObserver.Aims[_unit.Id], new Bravator.Core.Domain.ArrowDamageInfo<GigaBravatorUnit>(_unit, _unit.BulletCode, 0f), out var bullet);
                        // The bullet is stored so that the Base state in the default set can
                        // deactivate it later.
                        _laserBullet = bullet;
                        LaserOffsetUpdate();
                    }
                    break;
            }

        }

        private void LaserOffsetUpdate()
        {
            if (_laserBullet == null)
            {
                return;
            }
            // Uses Unit2dDirection rather than any argument. Top-facing directions shift the laser
            // by -0.175 on x and bottom-facing ones by +0.175; any other Direction value throws.
            switch (Unit2dDirection)
            {
                case Direction.LeftTop:
                    _laserBullet.ChangeShotOffset(new Vector3(-LaserOffsetX, 0));
                    break;
                case Direction.LeftBottom:
                    _laserBullet.ChangeShotOffset(new Vector3(LaserOffsetX, 0));
                    break;
                case Direction.RightBottom:
                    _laserBullet.ChangeShotOffset(new Vector3(LaserOffsetX, 0));
                    break;
                case Direction.RightTop:
                    _laserBullet.ChangeShotOffset(new Vector3(-LaserOffsetX, 0));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        public override void OnDestroy()
        {
            base.OnDestroy();
            _unit.OnStateChanged -= UnitOnStateChanged;
        }
    }
}
