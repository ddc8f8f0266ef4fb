/*
 * Spawns a pooled visual for each damage effect that the mission messenger announces. Start
 * subscribes to the messenger and builds the pool. Each event picks a prefab by effect type and
 * initialises it with the effect.
 */
using System;
using Core;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.GameData.Enums;
using SceneMain.Components;
using SceneMain.Containers;
using UnityEngine;

public class DamageEffectsContainer : MissionMonoBehaviour
{
    [SerializeField] private PuddlePrefab _puddlePrefab;
    private ReusableEntityPrefabContainer<PuddlePrefab> _puddlePrefabContainer;

    public void Start()
    {
        MissionEnvironment.MissionMessenger.OnDamageEffectActivated += DamageEffectActivated;
        
        _puddlePrefabContainer = new ReusableEntityPrefabContainer<PuddlePrefab>(() => Instantiate(_puddlePrefab));
    }

    private void DamageEffectActivated(object sender, DamageEffectActivatedEventArgs e)
    {
        GetItem(e.DamageEffect.Type).Init(e.DamageEffect);
    }

    private BaseDamageEffectPrefab GetItem(DamageEffectType type)
    {
        if (type == DamageEffectType.Poison)
        {
            return _puddlePrefabContainer.ActivateItem();
        }

        // Poison is the only type with a prefab, and any other type throws, so a new effect type
        // needs its own pool and branch here.
        throw new Exception($"Not set prefab for damage effect code {type}");
    }
}
