/*
 * Plays a spearman with the fortified warrior animation manager. Init creates it after base
 * initialisation from the unit cast to Warrior, which throws for other types, and the base class
 * reads it through AnimatorManager.
 */
using System;
using Assets.Scripts.SceneMain.Components.Animations.DefaultWarrior;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using SceneMain.Components.Animations;
using SceneMain.Messengers;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public sealed class SpearmanPrefab2D : BaseCampUnitPrefab2D
    {
        private FortifiedWarriorAnimationManager _animatorManager;

        protected override IAnimatorManager AnimatorManager => _animatorManager;

        public override void Init(IUnit entity)
        {
            base.Init(entity);

            _animatorManager = new FortifiedWarriorAnimationManager((Warrior)entity, Image, this);
        }
    }
}
