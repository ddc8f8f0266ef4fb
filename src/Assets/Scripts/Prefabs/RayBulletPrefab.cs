/*
 * Keeps a ray drawn from a tower's aim point to its target while the tower keeps firing. Activate
 * sets a timeout from the arrow's rate per minute. Each RaySustain call retargets the ray and
 * restarts that timeout. Update follows the caller and the target until the timeout runs out, then
 * Deactivate hides the object.
 */
using System;
using Bravator.Core.Domain.Helpers;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using SceneMain.Components;
using Utils;
using UnityEngine;

namespace SceneMain.Prefabs {
    public class RayBulletPrefab : BaseBulletPrefab {
        /// <summary>
        /// Puts the ray's end point slightly below the target's aim position on the map's vertical
        /// axis.
        /// </summary>
        private const float TargetCenterOffsetY = -0.1f;

        [Header("Ray bullet")]
        [SerializeField]
        private ParticleTargetMove _particleTargetMove;

        private float _deactivationDelayTimeSec;
        private float _timeUntilDeactivate;

        /// <summary>
        /// Запускает луч из <paramref name="caller"/>(стрелка башни) по <paramref name="target"/>а (враг/строение) в сторону противника.
        /// </summary>
        public override void Activate(AimComponent caller, ITarget target, IArrowInfo arrowInfo, Vector3 shotOffset) {
            base.Activate(caller, target, arrowInfo, shotOffset);

            // Damage arrows use AttackRpm and heal arrows use HealRpm; any other info type throws
            // before the object is shown.
            float interval = arrowInfo switch {
                IArrowDamageInfo damageInfo => damageInfo.AttackRpm,
                IArrowHealInfo healInfo     => healInfo.HealRpm,
                
                _                           => throw new Exception("Undefined arrow info type")
            };

            // The timeout is one shot interval plus 0.1 s, so the ray outlasts the gap until the
            // next RaySustain: at 30 shots per minute it is 60/30 + 0.1 = 2.1 s.
            _deactivationDelayTimeSec = 60f / interval + 0.1f;
            _timeUntilDeactivate = _deactivationDelayTimeSec;

            gameObject.SetActive(true);
        }

        public void RaySustain(ITarget target, ElementCode element) {
            Target = target;
            _timeUntilDeactivate = _deactivationDelayTimeSec;

            if (element != CurrentElement) {
                ChangeElementView(element);
            }
        }

        private void Update() {
            transform.position = Map2dCallerPosition;

            if (_timeUntilDeactivate < 0) {
                Deactivate();
                return;
            }

            UpdateParticleTargetPosition();
            // Counted in animation-speed time, so a higher AnimationSpeed ends an unsustained ray
            // sooner.
            _timeUntilDeactivate -= Time.deltaTime * MainController.Instance.AnimationSpeed;
        }

        private void UpdateParticleTargetPosition() {
            if (Target != null) {
                Vector3 mapPosition = Target.AimPosition.ConvertV2ToV3().ConvertToMap3D();
                _particleTargetMove.TargetPosition = new Vector3(mapPosition.x, mapPosition.y + TargetCenterOffsetY, mapPosition.z);
            }
        }

        public override void Deactivate() {
            base.Deactivate();
            gameObject.SetActive(false);
            // Left at the origin while inactive; once the object is active again, Update moves it
            // back to the caller.
            transform.position = new Vector3();
        }

    } // RayBulletPrefab
}
