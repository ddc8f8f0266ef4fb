/*
 * Counts down the seconds until a wave spawns and animates penalties that push the spawn later.
 * About once per second the text is rewritten as the wave's spawn time minus the wave service's
 * current spawn time. A positive delta from OnWaveSpawnTimeChanged is added to the penalty and
 * shown as extra seconds that shrink step by step, while the text pulses from white to red and
 * grows then shrinks over the shift period. The timer hides itself once the remaining time reaches
 * zero.
 */
using Bravator.Core.Domain;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData;
using SceneMain.Components;
using UnityEngine;
using UnityEngine.UI;

public class WaveTimer : MissionMonoBehaviour, IOnMissionWaveSpawnTimeChangedConsumer
{
    private const int TickCount = 4;

    [SerializeField] private Text TimerText;
    private WavePart _currentWave;

    private float _currentPenalty = 0f;
    private float _shiftValue = 0f;
    private int _shiftStepCount = 0;
    private float _shiftTimer = 0f;
    private float _updateTimer = 0f;

    public void OnWaveSpawnTimeChanged(int timeDelta)
    {
        // Negative or zero deltas are ignored, so only delays are animated.
        if (timeDelta > 0)
        {
            _currentPenalty += timeDelta;
            // Example: a penalty of 6 with a shift period of 3 gives 2 per step over 3 steps.
            _shiftValue = _currentPenalty / GameDataManager.Instance.UiSettings.WaveScreenIndicatorTimeShiftSec;
            _shiftStepCount = GameDataManager.Instance.UiSettings.WaveScreenIndicatorTimeShiftSec;
            _shiftTimer = GameDataManager.Instance.UiSettings.WaveScreenIndicatorTimeShiftSec;
        }
    }

    public void Init(WavePart wavePart)
    {
        Init();
        _currentWave = wavePart;
        gameObject.SetActive(true);
        TimerText.text = $"{(int)(_currentWave.Wave.SpawnTimeFromStartSec - Core.MissionEnvironment.WaveService.WaveSpawnTimeFromStartSec)}";
    }

    protected override void OnUpdate()
    {
        if (!Core.MissionEnvironment.IsActive)
        {
            return;
        }

        if (_currentWave != null)
        {
            TimerUpdate();
            UpdateTimerView();
        }
    }

    private void TimerUpdate()
    {
        if (_updateTimer < 0f)
        {
            var time = _currentWave.Wave.SpawnTimeFromStartSec - Core.MissionEnvironment.WaveService.WaveSpawnTimeFromStartSec;

            if (time <= 0)
            {
                gameObject.SetActive(false);
            }

            if (_shiftStepCount > 0)
            {
                // Continuing the example, refreshes add 6, then 4, then 2 extra seconds, and the
                // penalty falls by 2 each time.
                time += _shiftValue * _shiftStepCount;
                _currentPenalty -= _shiftValue;
                _shiftStepCount--;
            }

            TimerText.text = $"{(int)time}";

            // _updateTimer starts at 0, so the first refresh comes one frame after Init has set
            // the text; later refreshes come about one second apart.
            _updateTimer = 1f;
        }
        else
        {
            var time = Time.deltaTime;
            _shiftTimer -= time;
            _updateTimer -= time;
        }
    }

    private void UpdateTimerView()
    {
        var minTextSize = GameDataManager.Instance.UiSettings.WaveScreenIndicatorTimerTextStartSize;
        var maxTextSize = GameDataManager.Instance.UiSettings.WaveScreenIndicatorTimerTextEndSize;

        if (_shiftTimer > 0)
        {
            // Progress runs from 0 to 1 over the shift period; the first half goes to red and the
            // end size, the second half returns to white and the start size.
            var shiftProgress = 1 - _shiftTimer / GameDataManager.Instance.UiSettings.WaveScreenIndicatorTimeShiftSec;

            if (shiftProgress < 0.5f)
            {
                TimerText.color = Color.Lerp(Color.white, Color.red, shiftProgress * 2f);
                TimerText.transform.localScale = Vector3.one * Mathf.SmoothStep(minTextSize, maxTextSize, shiftProgress * 2f);
            }
            else
            {
                TimerText.color = Color.Lerp(Color.white, Color.red, 2f - shiftProgress * 2f);
                TimerText.transform.localScale = Vector3.one * Mathf.SmoothStep(minTextSize, maxTextSize, 2 - shiftProgress * 2f);
            }
        }
        else
        {
            TimerText.transform.localScale = Vector3.one * minTextSize;
            TimerText.color = Color.white;
        }
    }
}
