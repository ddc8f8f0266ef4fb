/*
 * Plays an explosion tinted by element and sized by range, then counts its lifetime down on UI
 * ticks and raises OnUsed once it runs out, after unregistering from UiTick.
 */
using Global;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Enums;
using SceneMain;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Messengers;
using UnityEngine;
using System;

public class RangeExplosivePrefab : EntityPrefab, IReusablePrefab, IConsumer<UiTickEventArgs, UiEvent>
{
    [SerializeField] private ParticleSystem _explosiveParticle;
    [SerializeField] private ParticleSystem _rangeParticle;

    private const float _rangeTrailWidthRatio = 4f;
    public event EventHandler<EventArgs> OnUsed;

    private float _lifeTime;

    public void Init(float range, ElementCode element)
    {
        UpdateParticleSettings(range, element);

        // Ticks only arrive after this registration, so OnUsed can fire only once Init has been
        // called.
        UiMessenger.Register(UiEvent.UiTick, this);
    }

    /// <summary>
    /// Particle module properties are structs that write through to the system, while startColor is
    /// copied, edited and assigned back. A range of 2 gives a lifetime and simulation speed of 3
    /// and a trail width multiplier of 0.5.
    /// </summary>
    private void UpdateParticleSettings(float range, ElementCode element)
    {
        var elementModel = GameDataManager.Instance.Elements.GetItem(element);

        var main = _explosiveParticle.main;

        _lifeTime = range * 1.5f;

        main.startLifetime = _lifeTime;

        var startColor = main.startColor;

        startColor.colorMin = elementModel.Color;
        startColor.colorMax = elementModel.AltColor;

        main.startColor = startColor;

        main.simulationSpeed = range *1.5f;
        
        var shape = _rangeParticle.shape;
        // Offsets the range particle shape by range along x.
        shape.position = new Vector3(range, 0, 0f);

        var main2 = _rangeParticle.main;
        var startColor2 = main2.startColor;
        startColor2.colorMin = elementModel.Color;
        startColor2.colorMax = elementModel.AltColor;
        main2.startColor = startColor2;
        
        var trail = _explosiveParticle.trails;
        trail.widthOverTrailMultiplier = range / _rangeTrailWidthRatio;

        _explosiveParticle.Play();
    }

    public void Consume(UiTickEventArgs eventArgs)
    {
        if (_lifeTime > 0f)
        {
            // The countdown is scaled by the main controller's AnimationSpeed.
            _lifeTime -= MainController.Instance.AnimationSpeed * eventArgs.DeltaTime;
        }
        else
        {
            UiMessenger.Remove(UiEvent.UiTick, this);
            OnUsed?.Invoke(this, EventArgs.Empty);
        }
    }
}
