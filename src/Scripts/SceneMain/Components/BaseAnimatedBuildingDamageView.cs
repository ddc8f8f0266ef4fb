/*
 * Shows a building's damage in two ways: particle fire effects sized by health band, and a
 * DestructibleBuildingAnimator for destroy and restore sprite animations. Init must run before the
 * animator-backed members are used. It picks serialized overrides before the defaults passed in.
 * UpdateDamageView maps the health fraction to fire particle counts. PlayDeathEffect stops the
 * fire and plays the destroy animation, or boom and smoke particles when no destroy animation
 * plays. The animator reports back through OnAnimationEvent and OnAnimationEnded, which forward to
 * the owning prefab. Particle speed follows MainController's game-speed changes.
 */
using Global;
using Bravator.Core;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using SceneMain.Prefabs;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using UnityEngine;

namespace SceneMain.Components
{
    public abstract class BaseAnimatedBuildingDamageView : BaseHealthView, IAnimationWithEventsListener, IAnimationEndListener
    {
        /// <summary>
        /// A non-empty value replaces the destroy animation code passed to Init.
        /// </summary>
        [Header("Animation")]
        [SerializeField]
        private string _customDestroyAnimationWithEventCode;
        /// <summary>
        /// When assigned, this replaces the restore animation that would otherwise be looked up by
        /// name in Init.
        /// </summary>
        [SerializeField]
        private SpriteAnimation _customRestoreSpriteAnimation;
        [SerializeField]
        private SpriteRenderer _damageAnimationRenderer;
        /// <summary>
        /// Receives the destroy-view switch and animation-end callbacks.
        /// </summary>
        private IPrefabWithAnimatedDamageView _prefabWithAnimatedDamageView;
        private SpriteRenderer[] _aliveFadedBuildingRenderers;
        private SpriteRenderer[] _inConstructionFadedBuildingRenderers;
        private Utils.Animator.DestructibleBuildingAnimator _animator;

        /// <summary>
        /// Valid only after Init has created _animator.
        /// </summary>
        public bool HasRestoreAnimation => _animator.HasRestoreAnimation;
        public bool HasDeathAnimation => _animator.HasDestroyAnimation;

        [Header("Damage effects")]
        public ParticleSystem SmallFire;
        public ParticleSystem BigFire;
        public ParticleSystem Boom;
        public ParticleSystem DestroyState;
        /// <summary>
        /// When false, UpdateStage and PlayDeathEffect do nothing, so no fire, boom or smoke
        /// particles change.
        /// </summary>
        public bool EnabledEffects;

        [Header("Settings")]
        public float SpeedFactor;

        private void Start()
        {
            // Speed updates are hooked only when a MainController exists at Start.
            if(MainController.Instance != null)
            {
                MainController.Instance.OnGameSpeedChanged += UpdateSpeed;
            }
        }

        private void OnDestroy()
        {
            // Unregisters the animator from UI ticks when the view goes away.
            UiMessenger.Remove(UiEvent.UiTick, _animator);
        }

        protected void Init(
            IAliveEntity entity,
            IPrefabWithAnimatedDamageView prefabWithAnimatedDamageView,
            string destroyAnimationCode,
            string restoreSpriteAnimationName,
            SpriteRenderer[] aliveRenderers,
            SpriteRenderer[] inConstructionRenderers)
        {
            Init(entity);
            _prefabWithAnimatedDamageView = prefabWithAnimatedDamageView;
            _aliveFadedBuildingRenderers = aliveRenderers;
            _inConstructionFadedBuildingRenderers = inConstructionRenderers;

            // An empty or null serialized code counts as unset and falls back to the caller's
            // code.
            var destroyAnimation = !string.IsNullOrEmpty(_customDestroyAnimationWithEventCode)
                ? _customDestroyAnimationWithEventCode
                : destroyAnimationCode;

            // Unity's object-to-bool check is false for null or destroyed assets. The order is:
            // serialized clip, then a cache lookup by name, else null.
            var restoreAnimation = _customRestoreSpriteAnimation
                ? _customRestoreSpriteAnimation
                : (!string.IsNullOrEmpty(restoreSpriteAnimationName)
                    ? MainController.Instance.SpriteAnimationCache.GetAnimation(restoreSpriteAnimationName)
                    : null);

            // The view itself is passed as the listener for animation events and animation end.
            _animator = new Utils.Animator.DestructibleBuildingAnimator(
                _damageAnimationRenderer,
                this,
                destroyAnimation,
                restoreAnimation,
                _inConstructionFadedBuildingRenderers,
                _aliveFadedBuildingRenderers);
        }

        public void TryPlayRestoreAnimation(BuildingState state)
        {
            _animator.TryPlayRestoreAnimation(state);
        }

        public override void UpdateDamageView()
        {
            base.UpdateDamageView();

            // Only buildings get fire stages; other targets keep just the base health view.
            if(TargetEntity is not BaseBuilding)
            {
                return;
            }

            // The float cast avoids integer division; for example, 450 of 1000 health gives 0.45,
            // which falls in the middle band.
            var healthPercent = (float)TargetEntity.CurrentHealth / TargetEntity.Health;

            // 70% or more means no fire, so both counts go to zero.
            if(healthPercent >= 0.7f)
            {
                UpdateStage(0, 0);
                return;
            }

            // From 30% up to but not including 70%, the light-damage fire counts from settings are
            // used.
            if(healthPercent < 0.7f && healthPercent >= 0.3f)
            {
                
                UpdateStage(GameDataManager.Instance.Settings.Effect_LD_SmallFireCount,
                    GameDataManager.Instance.Settings.Effect_LD_BigFireCount);
                return;
            }

            // Below 30% and above zero uses the heavy-damage counts. At zero or below nothing
            // changes here, so the previous stage stays until PlayDeathEffect.
            if(healthPercent < 0.3f && healthPercent > 0)
            {
                UpdateStage(GameDataManager.Instance.Settings.Effect_HD_SmallFireCount,
                    GameDataManager.Instance.Settings.Effect_HD_BigFireCount);
            }
        }

        public void PlayDeathEffect()
        {
            if(!EnabledEffects)
            {
                return;
            }

            // ParticleSystem.main returns a struct whose setters write through to the system.
            // Setting maxParticles to zero and clearing removes current fire and stops new
            // particles.
            var mainSmall = SmallFire.main;
            var mainBig = BigFire.main;
            mainSmall.maxParticles = 0;
            mainBig.maxParticles = 0;
            SmallFire.Clear();
            BigFire.Clear();

            // The boom and smoke particles are a fallback used only when no destroy animation was
            // started.
            if(!_animator.TryPlayDestroyAnimation())
            {
                SetRandomBoomEffect();
                SetRandomSmokeEffect();
                Boom.Play();
                DestroyState.Play();
            }
        }

        public void OnAnimationEnded()
        {
            _prefabWithAnimatedDamageView.DamageViewAnimationEnded();
        }

        public void OnAnimationEvent(string eventCode)
        {
            // Only this event code is handled; any other is logged as a warning and ignored.
            if(eventCode == "ChangeStateToDestroy")
            {
                _prefabWithAnimatedDamageView.SetDestroyView();
            }
            else
            {
                Debug.LogWarning($"Not found case for {eventCode} event!");
            }
        }

        private void UpdateStage(int smallEffectCount, int bigEffectCount)
        {
            if(!EnabledEffects)
            {
                return;
            }

            // Stops the destroyed-state smoke so a building that has taken damage again does not
            // keep showing it.
            if(DestroyState.isPlaying)
            {
                DestroyState.Stop();
            }

            // Fire materials are re-randomized on every stage update, even when the counts stay
            // the same.
            SetRandomFireEffect();
            UpdateFireEffectCount(smallEffectCount, bigEffectCount);
        }

        private void UpdateSpeed()
        {
            SetSpeed(SmallFire);
            SetSpeed(BigFire);
            SetSpeed(Boom);
            SetSpeed(DestroyState);
        }

        private void ParticleUpdate()
        {
            SmallFire.Clear();
            SmallFire.Play();
            BigFire.Clear();
            BigFire.Play();
        }

        private void UpdateFireEffectCount(int smallEffectCount, int bigEffectCount)
        {
            var mainSmall = SmallFire.main;
            var mainBig = BigFire.main;

            // Restarts the particles only when a count actually changes, so repeated damage
            // updates within one band do not clear the fire each time.
            if (mainSmall.maxParticles != smallEffectCount || mainBig.maxParticles != bigEffectCount)
            {
                mainSmall.maxParticles = smallEffectCount;
                mainBig.maxParticles = bigEffectCount;

                ParticleUpdate();
            }
        }

        private void SetSpeed(ParticleSystem particle)
        {
            // Unassigned particle systems are skipped.
            if(particle != null)
            {
                var main = particle.main;
                main.simulationSpeed = MainController.Instance.AnimationSpeed * SpeedFactor;
            }
        }

        private void SetRandomSmokeEffect()
        {
            // Integer Random.Range excludes the upper bound, so the index stays within the array.
            Material material =
                MainController.Instance.EffectContainer.Smoke[Random.Range(0, MainController.Instance.EffectContainer.Smoke.Length)];
            DestroyState.GetComponent<ParticleSystemRenderer>().material = material;
        }

        private void SetRandomBoomEffect()
        {
            Material material =
                MainController.Instance.EffectContainer.Boom[Random.Range(0, MainController.Instance.EffectContainer.Boom.Length)];
            Boom.GetComponent<ParticleSystemRenderer>().material = material;
        }

        private void SetRandomFireEffect()
        {
            Material materialSmall =
                MainController.Instance.EffectContainer.SmallFire[Random.Range(0, MainController.Instance.EffectContainer.SmallFire.Length)];
            Material materialBig =
                MainController.Instance.EffectContainer.BigFire[Random.Range(0, MainController.Instance.EffectContainer.BigFire.Length)];
            SmallFire.GetComponent<ParticleSystemRenderer>().material = materialSmall;
            BigFire.GetComponent<ParticleSystemRenderer>().material = materialBig;
        }
    }
}
