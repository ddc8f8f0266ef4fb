/*
 * Shows a pooled range-explosion visual at every location of each explosion event. Awake builds
 * the pool and registers for explosion-damage events, and Consume places one item per location on
 * the map.
 */
using Core;
using Global;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums;
using SceneMain.Containers;
using UnityEngine;
using Utils;

public class ExplosiveEffectController : EntityPrefab, IConsumer<ExplodeEventArgs, MissionEvent>
{
    [SerializeField] private RangeExplosivePrefab _rangeExplosivePrefab;
    private ReusableEntityPrefabContainer<RangeExplosivePrefab> _container;

    public void Awake()
    {
        _container = new ReusableEntityPrefabContainer<RangeExplosivePrefab>(()=> Instantiate(_rangeExplosivePrefab));

        MissionEnvironment.MissionMessenger.Register<ExplodeEventArgs>(MissionEvent.ExplosionDamage, this);
    }

    public void Consume(ExplodeEventArgs eventArgs)
    {
        // Range and element come from the shared damage info, so every location in one event gets
        // the same size and element.
        var range = eventArgs.DamageInfo.AoeRange;
        var elementCode = eventArgs.DamageInfo.Element.Code;

        foreach (var location in eventArgs.Locations)
        {
            var prefab = _container.ActivateItem();
            prefab.transform.position = Map2DHelper.ConvertToMapPoint(location);
            prefab.Init(range,elementCode);
        }
    }
}
