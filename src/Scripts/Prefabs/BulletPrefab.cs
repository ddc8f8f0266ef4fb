/*
 * Moves a projectile from its shooter to a target along a curved arc, driven by UI tick events. It
 * then shows an optional landing sprite or particle effect before deactivating. A small state
 * machine routes each tick: Activate enters Flying, which registers for ticks and sets up the arc.
 * When the flight timer runs out, the bullet calls Hit and switches to Landed or Inactive,
 * depending on which landing visuals exist. Deactivate unregisters from ticks, so ticks are only
 * expected while Flying or Landed.
 */
using Global;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using SceneMain.Components;
using SceneMain.Helpers;
using SceneMain.Messengers;
using System;
using UnityEngine;
using Utils;
using static Bravator.Core.Domain.Helpers.MapHelper;

namespace SceneMain.Prefabs
{
    public class BulletPrefab : BaseBulletPrefab, IConsumer<UiTickEventArgs, UiEvent>
    {
        /// <summary>
        /// Game-time seconds the landed arrow sprite stays visible before the bullet deactivates.
        /// </summary>
        private const float ArrowDeactivationDelay = .8f;
        /// <summary>
        /// Exponent applied to the shot distance when scaling flight speed, so long shots take
        /// longer, but less than proportionally.
        /// </summary>
        private const float DistanceSpeedModificator = .75f;
        private const float BulletOffsetY = -0.2f;

        public Transform ImageContainer;

        [Space,Header("Visual Settings")]
        public float AdditionalHeightFly;

        private State _currentState;
        
        /// <summary>
        /// Flight parameter that counts down from 1; the bullet hits on the first tick that finds
        /// it below zero.
        /// </summary>
        private float _flyTime;

        private Vector3 _startPosition;
        private Vector3 _current3DPosition;
        
        private float _disappearTimeLeft;
        /// <summary>
        /// Random per-shot offset on x and z, each in [-accuracy, accuracy], later scaled by action
        /// range and distance to spread the landing point.
        /// </summary>
        private Vector3 _endPosRnd;
        /// <summary>
        /// Last transform position recorded while the flight parameter was still non-negative; it
        /// places the landing particle effect.
        /// </summary>
        private Vector3 _landPosition;
        private float _arrowActionRange;
        private bool _arrowActionIsAoe;

        public override void Activate(AimComponent caller, ITarget target, IArrowInfo arrowInfo, Vector3 shotOffset)
        {
            // Base activation runs first so that the arrow info, target and caller position exist
            // when StartFly reads them.
            base.Activate(caller, target, arrowInfo, shotOffset);
            
            SetState(State.Flying);
        }

        public void Consume(UiTickEventArgs eventArgs)
        {
            // Inactive has no case and throws, so a tick must never reach a deactivated bullet;
            // the unregistration in Deactivate keeps that true.
            switch (_currentState)
            {
                case State.Flying:
                    UpdateFlight(eventArgs.DeltaTime, eventArgs.GameSpeed);
                    break;
                case State.Landed:
                    UpdateLanded(eventArgs.DeltaTime, eventArgs.GameSpeed);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private enum State
        {
            Inactive,
            Flying,
            Landed
        }

        private void SetState(State newState)
        {
            // Re-entering the current state is ignored, so activating a bullet that is already
            // flying does not restart its flight.
            if (_currentState == newState)
            {
                return;
            }

            // Leaving Landed stops the landing particle system, including the nested switch to
            // Inactive that Land performs.
            if (_currentState == State.Landed)
            {
                OnLanded();
            }

            _currentState = newState;

            switch (newState)
            {
                case State.Flying:
                    StartFly();
                    break;
                case State.Landed:
                    Land();
                    break;
                case State.Inactive:
                    Deactivate();
                    break;
            }
        }

        private void StartFly()
        {
            var accuracyError = ArrowInfo.ArrowAccuracy;

            switch (ArrowInfo)
            {
                case IArrowDamageInfo damageInfo:
                    _arrowActionRange = damageInfo.AttackRange;
                    _arrowActionIsAoe = damageInfo.IsAoe;
                    break;
                case IArrowHealInfo healInfo:
                    _arrowActionRange = healInfo.HealRange;
                    _arrowActionIsAoe = healInfo.IsAoe;
                    break;
            }

            _endPosRnd = new Vector3(UnityEngine.Random.Range(-accuracyError, accuracyError), 0f, UnityEngine.Random.Range(-accuracyError, accuracyError));

            UiMessenger.Register(UiEvent.UiTick, this);

            if (BulletParticle != null)
            {
                foreach (var particle in BulletParticle)
                {
                    particle.Play();
                }
            }

            _current3DPosition = Map3dCallerPosition;
            _startPosition = Map3dCallerPosition;
            _flyTime = 1f;
            var worldPosition = Map2DHelper.ConvertToMap3D(_current3DPosition);

            transform.position = new Vector3(worldPosition.x, worldPosition.y + BulletOffsetY, worldPosition.z);

            if (BulletTrail != null)
            {
                BulletTrail.Clear();
                BulletTrail.emitting = true;
            }

            if (ArrowImage != null && ArrowSprite != null)
            {
                ArrowImage.sortingLayerName = "Tile Bullets";
                ArrowImage.sprite = ArrowSprite;
            }
        }

        private void Land()
        {
            // Without a landed sprite, the nested SetState runs OnLanded and Deactivate, which
            // unregisters from ticks; the particle system is started only after that, so it plays
            // on its own rather than through UpdateLanded.
            if (ArrowDownSprite == null)
            {
                SetState(State.Inactive);
                
                if (ArrowDownParticleSystem != null)
                {
                    var main = ArrowDownParticleSystem.main;
                    _disappearTimeLeft = main.duration;

                    ArrowDownParticleSystem.transform.position = _landPosition;
                    ArrowDownParticleSystem.Play();
                }
            }
            else
            {
                // With a landed sprite the bullet stays registered, and UpdateLanded counts this
                // delay down.
                _disappearTimeLeft = ArrowDeactivationDelay;
            
                if (ArrowImage != null)
                {
                    ArrowImage.sortingLayerName = "Road";
                    ArrowImage.sprite = ArrowDownSprite;
                }
            }
        }

        private void OnLanded()
        {
            if (ArrowDownParticleSystem != null)
            {
                ArrowDownParticleSystem.Stop();
            }
        }

        private void UpdateFlight(float deltaTime, float gameSpeed)
        {
            // A zero or negative game speed freezes the arrow in place.
            if (gameSpeed <= 0f)
            {
                return;
            }

            // The aim position is read on every tick, so the arc follows a moving target.
            var endPos = ConvertV2ToV3(Target.AimPosition);

            if (_flyTime >= 0f)
            {
                // Example: a distance of 16 gives dist = 16^0.75 = 8; with ArrowSpeed 4, game
                // speed 1 and delta 0.02, _flyTime drops by 0.02 * 4 / 8 = 0.01, so the flight
                // takes about 100 ticks.
                var dist = Mathf.Pow(Vector3.Distance(_startPosition, endPos), DistanceSpeedModificator);
                _flyTime -= deltaTime * gameSpeed * (ArrowInfo.ArrowSpeed / dist);

                var centerPosition = (endPos + _startPosition) / 2f;
                
                // The arc's control point sits above the midpoint by the full shot distance plus
                // AdditionalHeightFly, so longer shots arc higher.
                centerPosition.y = Mathf.Abs(centerPosition.y) + Vector3.Distance(_startPosition, endPos) + AdditionalHeightFly;

                // Example: accuracy 0.5, range 10 and distance 20 scale _endPosRnd by 10 / 100 *
                // 20 = 2, so the landing point shifts up to 1 unit on x and z.
                var spread = _endPosRnd * (_arrowActionRange / 100f * Vector3.Distance(_startPosition, endPos));
                var landingPos = endPos + spread;
                
                // Sampling the curve one delta further gives a nearby point, and its difference
                // from the current point sets the arrow's facing.
                var oldPos = MathUtils.GetCurve(_flyTime - deltaTime, landingPos, centerPosition, _startPosition);
                var pos = MathUtils.GetCurve(_flyTime, landingPos, centerPosition, _startPosition);
                _current3DPosition = pos;

                var direction = oldPos - _current3DPosition;

                var worldPosition = Map2DHelper.ConvertToMap3D(_current3DPosition);
                var unityDirection = Map2DHelper.ConvertToMap3D(direction);
                
                transform.position = new Vector3(worldPosition.x, worldPosition.y + BulletOffsetY, worldPosition.z);

                // The tick that pushes _flyTime below zero still moves the arrow, but it leaves
                // _landPosition at the previous position.
                if(_flyTime >= 0f)
                {
                    _landPosition = transform.position;
                }
                
                var rotation = Mathf.Atan2(unityDirection.y, unityDirection.x) * Mathf.Rad2Deg;
                
                if (direction != Vector3.zero)
                {
                    ImageContainer.rotation = Quaternion.Euler(new Vector3(0f, 0f, rotation));
                }
            }
            else
            {
                // Reached on the tick after _flyTime went negative; the hit uses the last computed
                // curve position, spread included.
                var destinationPoint = ConvertV3ToV2(_current3DPosition);
                Hit(destinationPoint);
                EndFly();
            }
        }

        private void EndFly()
        {
            MainController.Instance.AudioController.PlayArrowHit(_arrowActionIsAoe);

            if (BulletTrail != null)
            {
                BulletTrail.emitting = false;
            }

            if (BulletParticle != null)
            {
                foreach (var particle in BulletParticle)
                {
                    particle.Stop();
                }
            }

            // Landed is entered only if there is a landed sprite to show or a landing particle
            // system to play.
            var isLandingAvailable = (ArrowImage != null && ArrowDownSprite != null) || ArrowDownParticleSystem != null;

            if (isLandingAvailable)
            {
                SetState(State.Landed);
            }
            else
            {
                SetState(State.Inactive);
            }
        }

        private void UpdateLanded(float deltaTime, float gameSpeed)
        {
            // The check runs before the decrement, so the bullet stays one extra tick after the
            // timer crosses zero.
            if (_disappearTimeLeft < 0f)
            {
                SetState(State.Inactive);
                return;
            }

            _disappearTimeLeft -= deltaTime * gameSpeed;
        }

        public override void Deactivate()
        {
            base.Deactivate();
            
            UiMessenger.Remove(UiEvent.UiTick, this);
        }
    }
}
