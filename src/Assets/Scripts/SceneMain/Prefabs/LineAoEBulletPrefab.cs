/*
 * Shows a line-shaped area effect cast by a shooter. Activate reads the reach and width from
 * damage or heal arrow info, sizes the particles from the width and takes the rotation source from
 * the caller. Each Update keeps the effect at the caller and aims the particles at the far end of
 * the line along the caller's current angle. It deactivates once the caller's object becomes
 * inactive.
 */
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Components;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs
{
    public class LineAoEBulletPrefab : BaseBulletPrefab
    {
        public ParticleTargetMove ParticleTargetMove;

        private Vector3 StartPos => Caller.transform.position;
        private Vector3 TargetVector => Caller.transform.position.UnityForwardFromAngle(_rotationEntity.Angle);
        /// <summary>
        /// End of the line is start plus direction times range; range 5 along (1,0,0) from (2,0,0)
        /// ends at (7,0,0).
        /// </summary>
        private Vector3 EndPos => StartPos + TargetVector * _range;
        /// <summary>
        /// Perpendicular to the direction in the XZ plane, scaled by the area range: direction
        /// (1,0,0) with area range 2 gives (0,0,2).
        /// </summary>
        private Vector3 Offset => new Vector3(-TargetVector.z, 0, TargetVector.x) * _aoeRange;

        private IRotatingEntity _rotationEntity;
        private float _aoeRange;
        private float _range;

        public override void Activate(AimComponent caller, ITarget target, IArrowInfo arrowInfo, Vector3 shotOffset)
        {
            base.Activate(caller, target, arrowInfo, shotOffset);
            // Only damage and heal info are supported; any other type throws after base.Activate
            // has already run.
            if (arrowInfo is IArrowDamageInfo damageInfo)
            {
                _aoeRange = damageInfo.AoeRange;
                _range = damageInfo.AttackRange;
            }
            else if (arrowInfo is IArrowHealInfo healInfo)
            {
                _aoeRange = healInfo.AoeRange;
                _range = healInfo.HealRange;
            }
            else
            {
                throw new System.Exception("Undefined arrow info type");
            }

            // startSize is a struct, so the copy is edited and written back through the main
            // module; area range 4 gives particle sizes between 2 and 3.
            var minMaxCurve = ParticleTargetMove.ParticleSystem.main.startSize;
            minMaxCurve.mode = ParticleSystemCurveMode.TwoConstants;
            minMaxCurve.constantMin = _aoeRange * 0.5f;
            minMaxCurve.constantMax = _aoeRange * 0.75f;
            var mainModule = ParticleTargetMove.ParticleSystem.main;
            mainModule.startSize = minMaxCurve;

            // The rotation source is taken from the caller's entity only when that entity rotates.
            if (caller.Entity is IRotatingEntity rotationEntity)
            {
                _rotationEntity = rotationEntity;
            }

            gameObject.SetActive(true);
        }

        public void Update()
        {
            if (!Caller.gameObject.activeSelf)
            {
                Deactivate();
            }

            transform.position = Map2dCallerPosition;
            ParticleTargetMove.TargetPosition = Map2DHelper.ConvertToMap3D(EndPos);
        }

        public override void Deactivate()
        {
            base.Deactivate();
            gameObject.SetActive(false);
            // Resetting to the origin leaves no stale position before the next Activate.
            transform.position = new Vector3();
        }
    }
}
