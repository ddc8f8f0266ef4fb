/*
 * Shows a row of wave indicators that slide from a waiting stack to the centre while a wave
 * prepares, move to the opposite side once it spawns, and are taken down when it is defeated.
 * OnMissionInit creates indicators for the queued waves, starts the first one moving and
 * subscribes to wave events. Indicators pass from _currentNearPrepairingIndicators (waiting,
 * positive X) to the single _currentPrepairingIndicator (centre) to _currentSpawnedIndicators
 * (negative X). Defeated indicators go to _freeIndicators for reuse. OnUpdate re-lays out both
 * stacks on each frame.
 */
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData;
using SceneMain;
using SceneMain.Components;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using UnityEngine;

public class WaveViewerController : MissionMonoBehaviour, IOnMissionInitConsumer
{
    [SerializeField] private WaveViewerIndicator _indicatorPrefab;

    [SerializeField] private float _pointsOffsetX;

    [SerializeField] private float _countAdditionalOffsetX;

    [SerializeField] private ParticleSystem _spawnEffect;
    [SerializeField] private ParticleSystem _defiatEffect;

    private readonly List<WaveViewerIndicator> _freeIndicators = new List<WaveViewerIndicator>();
    /// <summary>
    /// Keyed by wave Code; TryCreateWaveIndicators checks it, so a wave code never gets a second
    /// indicator while its first is registered.
    /// </summary>
    public Dictionary<Guid, WaveViewerIndicator> CurrentViewerIndicators = new Dictionary<Guid, WaveViewerIndicator>();
    private readonly List<WaveViewerIndicator> _currentNearPrepairingIndicators = new List<WaveViewerIndicator>();
    private WaveViewerIndicator _currentPrepairingIndicator;

    private readonly Dictionary<Guid, WaveViewerIndicator> _currentSpawnedIndicators = new Dictionary<Guid, WaveViewerIndicator>();

    /// <summary>
    /// The waiting stack grows toward +X from _pointsOffsetX, and the spawned stack mirrors it
    /// toward -X.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
        UpdateStackPosition(_currentNearPrepairingIndicators, _pointsOffsetX, _countAdditionalOffsetX);
        UpdateStackPosition(_currentSpawnedIndicators.Values, -_pointsOffsetX, -_countAdditionalOffsetX);
    }

    public void OnMissionInit()
    {
        foreach (var wave in Core.MissionEnvironment.WaveService.WavesToSpawn)
        {
            TryCreateWaveIndicators(wave);
        }
        ActivationNearPreparingIndicators();

        Core.MissionEnvironment.MissionMessenger.OnWaveAdded += OnWaveAdded;
        Core.MissionEnvironment.MissionMessenger.OnWaveSpawned += OnMissionWaveSpawned;
        Core.MissionEnvironment.MissionMessenger.OnWaveDefeated += OnWaveDefeated;
        MainController.Instance.OnMissionFinished += InstanceOnMissionFinished;
    }

    private void InstanceOnMissionFinished()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only loop waves start a preparing movement here; any other new indicator stays in the
    /// waiting stack until a spawn advances the queue.
    /// </summary>
    private void OnWaveAdded(Wave wave)
    {
        TryCreateWaveIndicators(wave);
        if (wave.IsLoopWave)
        {
            ActivationNearPreparingIndicators();
        }
    }

    public void OnDisable()
    {
        if (Core.MissionEnvironment.MissionMessenger != null)
        {
            Core.MissionEnvironment.MissionMessenger.OnWaveAdded -= OnWaveAdded;
        }

        MainController.Instance.OnMissionFinished -= InstanceOnMissionFinished;
    }

    /// <summary>
    /// Spawns that do not match the centre indicator are ignored, so an indicator moves to the
    /// spawned side only after it has reached the centre.
    /// </summary>
    private void OnMissionWaveSpawned(object sender, WaveSpawnedEventArgs eventArgs)
    {
        var wavePartId = eventArgs.Wave.Code;

        if (_currentPrepairingIndicator?.WavePartId != wavePartId)
            return;

        _currentSpawnedIndicators.Add(_currentPrepairingIndicator.WavePartId, _currentPrepairingIndicator);

        _currentPrepairingIndicator.StartMovement(MoveCentreToEnd(_currentPrepairingIndicator));
        _spawnEffect.transform.position = _currentPrepairingIndicator.transform.position;
        // Calling Stop before Play restarts the particle effect at the new position even if it is
        // still playing.
        _spawnEffect.Stop();
        _spawnEffect.Play();
        // The centre slot is cleared before the next waiting indicator is promoted into it.
        _currentPrepairingIndicator = null;

        ActivationNearPreparingIndicators();
    }

    /// <summary>
    /// Removing the code from CurrentViewerIndicators lets a later wave with the same code get an
    /// indicator again.
    /// </summary>
    private void ReturnIndicator(WaveViewerIndicator indicator)
    {
        CurrentViewerIndicators.Remove(indicator.WavePartId);
        _freeIndicators.Add(indicator);
        indicator.Deactivate();

        _defiatEffect.transform.position = indicator.transform.position;
        _defiatEffect.Stop();
        _defiatEffect.Play();
    }

    /// <summary>
    /// The new indicator starts at _pointsOffsetX, the base of the waiting stack, and OnUpdate then
    /// places it by its stack index.
    /// </summary>
    private void TryCreateWaveIndicators(Wave wave)
    {
        if (!CurrentViewerIndicators.ContainsKey(wave.Code))
        {
            var indicator = CreateWaveIndicator(wave);
            indicator.RectTransform.localPosition = new Vector3(_pointsOffsetX, 0);
        }
    }

    /// <summary>
    /// Only spawned indicators are returned; the defeat of a wave that is still waiting or at the
    /// centre changes nothing here.
    /// </summary>
    private void OnWaveDefeated(object sender, WaveDefeatedEventArgs eventArgs)
    {
        var wavePartId = eventArgs.Wave.Code;
        if (!_currentSpawnedIndicators.ContainsKey(wavePartId))
            return;

        ReturnIndicator(_currentSpawnedIndicators[wavePartId]);
        _currentSpawnedIndicators.Remove(wavePartId);
    }

    /// <summary>
    /// The earliest-added waiting indicator becomes the centre one; with an empty queue the centre
    /// slot is left untouched.
    /// </summary>
    private void ActivationNearPreparingIndicators()
    {
        if (_currentNearPrepairingIndicators.Count < 1)
            return;

        var indicator = _currentNearPrepairingIndicators.First();
        _currentNearPrepairingIndicators.Remove(indicator);

        _currentPrepairingIndicator = indicator;
        indicator.StartMovement(MoveStartToCentre(indicator));
    }

    /// <summary>
    /// A pooled indicator is reused before a new child of this transform is instantiated; both
    /// paths register it by wave code and append it to the waiting queue.
    /// </summary>
    private WaveViewerIndicator CreateWaveIndicator(Wave wave)
    {
        if (_freeIndicators.Count > 0)
        {
            var indicator = _freeIndicators.First();
            _freeIndicators.Remove(indicator);
            CurrentViewerIndicators.Add(wave.Code, indicator);
            _currentNearPrepairingIndicators.Add(indicator);
            indicator.Init(wave);
            return indicator;
        }

        var newIndicator = Instantiate(_indicatorPrefab, transform);
        newIndicator.Init(wave);
        CurrentViewerIndicators.Add(wave.Code, newIndicator);
        _currentNearPrepairingIndicators.Add(newIndicator);
        return newIndicator;
    }

    /// <summary>
    /// Items are laid out in rows of ten. With start 100 and offset 20, index 13 gives x = 100 +
    /// 20·3 = 160 and y = 20·1 = 20. Moving indicators consume no index, so the stack closes up
    /// around them.
    /// </summary>
    private void UpdateStackPosition(IEnumerable<WaveViewerIndicator> indicators, float startPositionX, float stackOffsetX)
    {
        var index = 0;
        foreach (var innerIndicator in indicators)
        {
            if (innerIndicator.isMove)
                continue;

            var stackIndexX = index % 10;
            var stackIndex = index / 10;

            var posX = startPositionX + stackOffsetX * stackIndexX;
            var posY = stackOffsetX * stackIndex;
            innerIndicator.RectTransform.localPosition = new Vector3(posX, posY);

            index++;
        }
    }

    /// <summary>
    /// X goes from startPos to 0 as timer/time falls from 1 to 0, eased by SmoothStep. A frame with
    /// zero deltaTime, such as one with time scale 0, waits and retries without advancing the
    /// timer.
    /// </summary>
    private IEnumerator MoveStartToCentre(WaveViewerIndicator indicator)
    {
        float time = GameDataManager.Instance.UiSettings.WaveViewerIndicatorStartingMovementSec;
        float timer = time;

        float startPos = indicator.RectTransform.localPosition.x;

        while (timer > 0)
        {
            float deltaTime = Time.deltaTime;
            if (deltaTime <= 0)
            {
                yield return new WaitForSeconds(Time.deltaTime);
                continue;
            }

            Vector3 position = new Vector3(Mathf.SmoothStep(0, startPos, timer / time), 0);

            indicator.RectTransform.localPosition = position;
            timer -= deltaTime;


            yield return new WaitForSeconds(deltaTime);
        }

        // The timer is shown only if the mission is still active when the movement ends.
        if (Core.MissionEnvironment.IsActive)
        {
            indicator.ShowTimer();
        }
        indicator.StopMovement();
    }

    /// <summary>
    /// Uses the same timing as MoveStartToCentre, but the target is -_pointsOffsetX, the base of
    /// the spawned stack.
    /// </summary>
    private IEnumerator MoveCentreToEnd(WaveViewerIndicator indicator)
    {
        float time = GameDataManager.Instance.UiSettings.WaveViewerIndicatorStartingMovementSec;
        float timer = time;

        float startPos = indicator.RectTransform.localPosition.x;

        while (timer > 0)
        {
            float deltaTime = Time.deltaTime;
            if (deltaTime <= 0)
            {
                yield return new WaitForSeconds(Time.deltaTime);
                continue;
            }

            Vector3 position = new Vector3(Mathf.SmoothStep(-_pointsOffsetX, startPos, timer / time), 0);

            indicator.RectTransform.localPosition = position;
            timer -= deltaTime;


            yield return new WaitForSeconds(deltaTime);
        }
        indicator.SetSelectedIcon();
        indicator.StopMovement();
    }
}
