/*
 * Fades the scene's global 2D light between its day and night looks when the mission messenger
 * reports the start of a day or a night. A start request is dropped if TimeController already
 * holds that state. Otherwise a coroutine sets the state at once, then lerps light intensity and
 * colour over the configured time, scaled by the main controller's animation speed. Partway
 * through, it raises OnBuildingLightTransitionStarted once, at a configured fraction that differs
 * for dawn and dusk.
 */
using System;
using System.Collections;
using SceneMain;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class GlobalLightController : MonoBehaviour
{
    [SerializeField] private Light2D _globalLight2D;
    [SerializeField] private Color _dayColor = Color.white;
    [SerializeField] private Color _nightColor = Color.blue;

    /// <summary>
    /// Reports the light's current intensity, which changes during a fade.
    /// </summary>
    public float MinAlphaBlendIntensity => _globalLight2D.intensity;

    public event EventHandler OnBuildingLightTransitionStarted;

    private void Awake()
    {
        Core.MissionEnvironment.MissionMessenger.OnDayStarted += OnMissionDayStarted;
        Core.MissionEnvironment.MissionMessenger.OnNightStarted += OnMissionNightStarted;
    }

    private void OnMissionNightStarted(object sender, EventArgs eventArgs)
    {
        SetNight();
    }

    private void OnMissionDayStarted(object sender, EventArgs eventArgs)
    {
        SetDay();
    }

    private void SetDay()
    {
        if (TimeController.WorldTimeState == Enums.WorldTimeState.Day)
            return;

        StartCoroutine(SetTime(Bravator.Core.GameData.GameDataManager.Instance.Settings.TimeChangeSpeedNightSec,
                               Enums.WorldTimeState.Day));
    }

    private void SetNight()
    {
        if (TimeController.WorldTimeState == Enums.WorldTimeState.Night)
            return;

        StartCoroutine(SetTime(Bravator.Core.GameData.GameDataManager.Instance.Settings.TimeChangeSpeedNightSec,
                               Enums.WorldTimeState.Night));
    }

    private IEnumerator SetTime(float time, Enums.WorldTimeState stateChangeTriggerOnFinal)
    {
        var timer = time;
        var startIntensity = _globalLight2D.intensity;
        var changeWorldTimeEventInvoked = false;

        // The state is set before fading begins, so a repeated start event during the fade is
        // dropped by the guard in SetDay or SetNight.
        TimeController.WorldTimeState = stateChangeTriggerOnFinal;

        var currentStartColor = _globalLight2D.color;
        var finalColor = stateChangeTriggerOnFinal == Enums.WorldTimeState.Day ? _dayColor : _nightColor;

        // A time of zero or less skips this loop, so only the state changes.
        while (timer > 0)
        {
            var deltaTime = Time.deltaTime * MainController.Instance.AnimationSpeed;
            timer -= deltaTime;
            // Progress runs from 0 to 1; for example, a time of 4 with 1 second of scaled time
            // left gives t = 0.75. The last step can push timer below zero and t above 1, but
            // Mathf.Lerp and Color.Lerp clamp t, so the light ends exactly at the target.
            var t = 1 - (timer / time);

            var triggerPercent = stateChangeTriggerOnFinal == Enums.WorldTimeState.Day
                ? Bravator.Core.GameData.GameDataManager.Instance.Settings.BuildingLightOffDayTransitionPercent
                : Bravator.Core.GameData.GameDataManager.Instance.Settings.BuildingLightOnNightTransitionPercent;

            // The flag limits the event to one raise per fade, and the event is sent with a null
            // sender.
            if (t > triggerPercent && !changeWorldTimeEventInvoked)
            {
                OnBuildingLightTransitionStarted?.Invoke(null, EventArgs.Empty);
                changeWorldTimeEventInvoked = true;
            }

            var endIntensity = stateChangeTriggerOnFinal == Enums.WorldTimeState.Day
                ? 1f
                : Bravator.Core.GameData.GameDataManager.Instance.Settings.GlobalLightNightIntensity;
            _globalLight2D.intensity = Mathf.Lerp(startIntensity, endIntensity, t);
            _globalLight2D.color = Color.Lerp(currentStartColor, finalColor, t);
            // Waits the scaled step in game time before the next step.
            yield return new WaitForSeconds(deltaTime);
        }
    }

    private void OnDisable()
    {
        if (Core.MissionEnvironment.MissionMessenger != null)
        {
            Core.MissionEnvironment.MissionMessenger.OnDayStarted -= OnMissionDayStarted;
            Core.MissionEnvironment.MissionMessenger.OnNightStarted -= OnMissionNightStarted;
        }
    }
}
