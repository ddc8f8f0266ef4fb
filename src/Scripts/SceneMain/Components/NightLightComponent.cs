/*
 * Fades lights on at night and off by day, for a building or for a standalone set of lights. The
 * constructor records each light's intensity and scale and sets the night container's initial
 * active state. It also hooks GlobalLightController's building-light transition event (except for
 * drafts) and registers for UI ticks. On a transition, UpdateNightContainer sets a target state
 * and starts a countdown. Each tick shortens the countdown by game-scaled time and interpolates
 * every light's intensity and scale. Disposed removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.SceneMain.Components.AlphaNoiseGenerator;
using Enums;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData;
using SceneMain.Messengers;
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace SceneMain.Components
{
    public class NightLightComponent : BaseEntity, IConsumer<UiTickEventArgs, UiEvent>
    {
        private readonly GameObject _nightContainer;
        private readonly IBuilding _building;
        private readonly List<LightSource> _lightSources;
        private WorldTimeState _targetLightState;
        /// <summary>
        /// A negative value means no fade is running, and Consume returns early; negative infinity
        /// marks the idle start.
        /// </summary>
        private float _transitionTime = Single.NegativeInfinity;

        /// <summary>
        /// Holds a light with the intensity and scale it had at construction, which serve as its
        /// fully-on values.
        /// </summary>
        private class LightSource
        {
            public Light2D Light2D { get; }
            public Light2DIntensityNoiseGenerator Light2DIntensityNoiseGenerator { get; }
            public float InitialIntensity { get; }
            public Vector3 InitialScale { get; }

    #region Functions
            public LightSource(Light2D light2D, Light2DIntensityNoiseGenerator light2DIntensityNoiseGenerator, float initialIntensity, Vector3 initialScale)
            {
                Light2D = light2D;
                Light2DIntensityNoiseGenerator = light2DIntensityNoiseGenerator;
                InitialIntensity = initialIntensity;
                InitialScale = initialScale;
            }

            /// <summary>
            /// Lights without a noise generator are left alone.
            /// </summary>
            public void NoiseGeneratorSetActive(bool value)
            {
                if(Light2DIntensityNoiseGenerator != null)
                {
                    Light2DIntensityNoiseGenerator.enabled = value;
                }
            }
    #endregion
        }

    #region Functions
        public NightLightComponent(List<Light2D> lightSources2D, GameObject nightContainer, IBuilding building = null)
        {
            _nightContainer = nightContainer;
            _building = building;
            _lightSources = CreateLightSources(lightSources2D);

            if(_nightContainer != null)
            {
                // Sets the starting visibility directly, without a fade.
                _nightContainer.gameObject.SetActive(CanActivateLight() && TimeController.WorldTimeState == WorldTimeState.Night);
            }

            // Drafts never hear transition events, and UpdateNightContainer also returns early for
            // them.
            if(!(building is BuildingDraft))
            {
                MainController.Instance.GlobalLightController.OnBuildingLightTransitionStarted += TryLightTransition;
            }

            UiMessenger.Register(UiEvent.UiTick, this);
        }

        public void UpdateNightContainer()
        {
            if(_nightContainer == null)
            {
                return;
            }

            if(_building is BuildingDraft || !CanActivateLight())
            {
                return;
            }

            switch(TimeController.WorldTimeState)
            {
                case WorldTimeState.Night:
                    // Acts only when the container's state disagrees with the world time, so
                    // repeated transition events do not restart a fade.
                    if(!_nightContainer.activeSelf)
                    {
                        LightsOn();
                    }
                    break;
                default:
                    if(_nightContainer.activeSelf)
                    {
                        LightOff();
                    }
                    break;
            }
        }

        private List<LightSource> CreateLightSources(List<Light2D> lights2D)
        {
            var sources = new List<LightSource>();

            foreach(var light2D in lights2D)
            {
                // The noise generator is optional; without one, GetComponent gives null.
                var noiseGenerator = light2D.gameObject.GetComponent<Light2DIntensityNoiseGenerator>();
                sources.Add(new LightSource(light2D, noiseGenerator, light2D.intensity, light2D.transform.localScale));
            }

            return sources;
        }

        private bool CanActivateLight()
        {
            // With no building, the lights are standalone and may always switch.
            return _building == null || _building.CurrentBuildingState == BuildingState.Alive;
        }

        private void LightsOn()
        {
            foreach(var lightSource in _lightSources)
            {
                // Lights start at the minimum intensity with noise paused, so the fade-in begins
                // dim and is not overridden by noise.
                lightSource.Light2D.intensity = MainController.Instance.GlobalLightController.MinAlphaBlendIntensity;
                lightSource.NoiseGeneratorSetActive(false);
            }

            // The container becomes visible before the fade so the growing lights are seen.
            _nightContainer.SetActive(true);

            ChangeTargetLightState(WorldTimeState.Night);
        }

        private void LightOff()
        {
            foreach(var lightSource in _lightSources)
            {
                // The container stays active during the fade-out; UpdateLightSource hides it when
                // the day fade finishes.
                lightSource.NoiseGeneratorSetActive(false);
            }

            ChangeTargetLightState(WorldTimeState.Day);
        }

        private void ChangeTargetLightState(WorldTimeState worldTimeState)
        {
            _targetLightState = worldTimeState;
            // The countdown starts at the full fade length for the target state; any state other
            // than Day or Night throws.
            _transitionTime = worldTimeState switch
            {
                WorldTimeState.Day   => GameDataManager.Instance.Settings.ToDayIntensityChangeTimeSec,
                WorldTimeState.Night => GameDataManager.Instance.Settings.ToNightIntensityChangeTimeSec,
                _                    => throw new ArgumentOutOfRangeException(nameof(worldTimeState), worldTimeState, null)
            };
        }

        private void TryLightTransition(object sender, EventArgs e)
        {
            UpdateNightContainer();
        }

        public void Consume(UiTickEventArgs eventArgs)
        {
            if(_transitionTime < 0)
            {
                return;
            }

            // The countdown is in game-scaled time. For example, a 2 s fade with DeltaTime 0.1 and
            // AnimationSpeed 2 loses 0.2 per tick and ends after 10 ticks. The tick that drives it
            // negative still updates the lights once, finishing the fade.
            _transitionTime -= eventArgs.DeltaTime * MainController.Instance.AnimationSpeed;

            foreach(var lightSource in _lightSources)
            {
                UpdateLightSource(lightSource);
            }
        }

        private void UpdateLightSource(LightSource lightSource)
        {
            float intensity;
            Vector3 scale;
            // The fully-on intensity is the noise generator's MaxNoise when present, otherwise the
            // recorded intensity.
            var initialIntensity = lightSource.Light2DIntensityNoiseGenerator != null
                ? lightSource.Light2DIntensityNoiseGenerator.MaxNoise
                : lightSource.InitialIntensity;

            switch(_targetLightState)
            {
                case WorldTimeState.Day:
                    // The fraction falls from 1 toward 0 and below. SmoothStep and Lerp clamp it,
                    // so lights go from full intensity and scale down to the minimum intensity and
                    // zero scale. At 0.5, intensity is midway between the two.
                    var dayPercent = _transitionTime / GameDataManager.Instance.Settings.ToDayIntensityChangeTimeSec;
                    intensity = Mathf.SmoothStep(MainController.Instance.GlobalLightController.MinAlphaBlendIntensity, initialIntensity, dayPercent);
                    scale = Vector3.Lerp(Vector3.zero, lightSource.InitialScale, dayPercent);

                    // Once the day fade ends, the container is hidden.
                    if(_transitionTime < 0)
                    {
                        _nightContainer.SetActive(false);
                    }
                    break;
                case WorldTimeState.Night:
                    // Here 1 maps to the minimum intensity and zero scale, and 0 to full values,
                    // so the lights grow in as the countdown runs out.
                    var nightPercent = _transitionTime / GameDataManager.Instance.Settings.ToNightIntensityChangeTimeSec;
                    intensity = Mathf.SmoothStep(initialIntensity, MainController.Instance.GlobalLightController.MinAlphaBlendIntensity, nightPercent);
                    scale = Vector3.Lerp(lightSource.InitialScale, Vector3.zero, nightPercent);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            lightSource.Light2D.intensity = intensity;
            lightSource.Light2D.transform.localScale = scale;

            // Noise flicker resumes only after the fade completes, so it does not fight the
            // interpolation.
            if(_transitionTime < 0)
            {
                lightSource.NoiseGeneratorSetActive(true);
            }
        }

        protected override void Disposed()
        {
            base.Disposed();

            // MainController may already be destroyed during teardown.
            if(MainController.Instance != null)
            {
                MainController.Instance.GlobalLightController.OnBuildingLightTransitionStarted -= TryLightTransition;
            }

            UiMessenger.Remove(UiEvent.UiTick, this);
        }
#endregion
    }
}
