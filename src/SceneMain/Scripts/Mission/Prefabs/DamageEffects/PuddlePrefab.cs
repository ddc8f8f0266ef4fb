/*
 * Draws a puddle damage effect on the mission tick. Init places it at the aim point, colours both
 * renderers from the element data, shrinks them to zero, subscribes to UiMissionTick and hands the
 * effect a mediator. Each tick first grows the impact and puddle toward _finalScale, with the
 * impact hiding once its grow time ends. After OnEnded both shrink back to zero over
 * DestroyAnimationTime and the prefab deactivates.
 */
using Bravator.Core.Common.Extensions;
using Bravator.Core.Domain.DamageEffect;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData;
using SceneMain.Mediators;
using SceneMain.Messengers;
using UnityEngine;
using Utils;

public class PuddlePrefab : BaseDamageEffectPrefab, IConsumer<UiMissionTickEventArgs, UiEvent>
{
    [SerializeField] private SpriteRenderer _puddle;
    [SerializeField] private SpriteRenderer _impactEffect;

    [SerializeField] private float GrowPuddleAnimationTime;
    [SerializeField] private float GrowImpactAnimationTime;
    [SerializeField] private float DestroyAnimationTime;

    private const float GraphScaleRatio = 0.25f;

    private DamageEffectEventMediator _mediator;
    private Vector3 _finalScale;

    [SerializeField] private float _currentTime;
    [SerializeField] private float _destroyTime;
    [SerializeField] private bool _isFadeOut;

    private IDamageEffect _effect;

    public override void Init(IDamageEffect effect)
    {
        base.Init();

        transform.position = Map2DHelper.ConvertToMap(effect.DamageInfo.AimPosition.ToVector3());

        _destroyTime = 0f;
        _currentTime = 0f;
        _effect = effect;

        // An AoeRange of 4 gives a final scale of 1 on every axis.
        _finalScale = Vector3.one * (effect.DamageInfo.AoeRange * GraphScaleRatio);

        var elementModel = GameDataManager.Instance.Elements.GetItem(effect.DamageInfo.Element.Code);

        ResetRenderer(_puddle, elementModel.Color);
        ResetRenderer(_impactEffect, elementModel.AltColor);

        UiMessenger.Instance.Register(UiEvent.UiMissionTick, this);
        _mediator = new DamageEffectEventMediator(this);
        _effect.SetEventsMediator(_mediator);
    }

    private void ResetRenderer(SpriteRenderer spriteRenderer, Color color)
    {
        spriteRenderer.color = color;
        spriteRenderer.transform.localScale = Vector3.zero;
        spriteRenderer.enabled = true;
    }

    /// <summary>
    /// Interpolates the scale linearly from from to to at currentTime over scaleTime; at or past
    /// scaleTime it sets to once and may disable the renderer. With a 2-second scale time and 0.5
    /// seconds gone, the scale is a quarter of the way.
    /// </summary>
    private void UpdateRendererScale(SpriteRenderer spriteRenderer, float currentTime, float scaleTime, Vector3 from, Vector3 to, bool disableOnEnd = false)
    {
        if (currentTime >= scaleTime)
        {
            if (spriteRenderer.transform.localScale != to)
            {
                spriteRenderer.transform.localScale = to;
            }
            if (disableOnEnd && spriteRenderer.enabled)
            {
                spriteRenderer.enabled = false;
            }
        }
        else
        {
            var percentage = currentTime / scaleTime;
            spriteRenderer.transform.localScale = from + (to - from) * percentage;
        }
    }

    public void Consume(UiMissionTickEventArgs eventArgs)
    {
        // Elapsed time follows game speed, and the scale is set from the time before this tick's
        // increment, so the first tick shows zero.
        var deltaTime = eventArgs.DeltaTime * eventArgs.GameSpeed;
        if (!_isFadeOut)
        {
            UpdateRendererScale(_impactEffect, _currentTime, GrowImpactAnimationTime, Vector3.zero, _finalScale, disableOnEnd: true);
            UpdateRendererScale(_puddle, _currentTime, GrowPuddleAnimationTime, Vector3.zero, _finalScale);
            _currentTime += deltaTime;
        }
        else
        {
            UpdateRendererScale(_impactEffect, _destroyTime, DestroyAnimationTime, _finalScale, Vector3.zero, disableOnEnd: true);
            UpdateRendererScale(_puddle, _destroyTime, DestroyAnimationTime, _finalScale, Vector3.zero, disableOnEnd: true);
            _destroyTime += deltaTime;

            if (_destroyTime > DestroyAnimationTime)
            {
                // Clearing the flag before Deactivate means a reused instance starts in the grow
                // phase, with Init resetting both timers.
                _isFadeOut = false;
                Deactivate();
            }
        }
    }

    public override void OnEnded()
    {
        _isFadeOut = true;
    }
}
