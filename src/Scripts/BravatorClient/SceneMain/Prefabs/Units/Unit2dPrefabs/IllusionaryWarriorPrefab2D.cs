/*
 * Gives the illusionary warrior its own animation manager. After base initialisation, Init casts
 * the unit to IllusionaryWarrior, which throws for any other unit type, and wraps it with the
 * Image and this prefab for the base class to use.
 */
using System;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Components.Animations;
using SceneMain.Components.Animations.DefaultWarrior;
using Bravator.Core.GameData.Enums;
using SceneMain.Messengers;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public sealed class IllusionaryWarriorPrefab2D : BaseCampUnitPrefab2D
    {
        private IllusionaryWarriorAnimationManager _animatorManager;

        protected override IAnimatorManager AnimatorManager => _animatorManager;

        public override void Init(IUnit entity)
        {
            base.Init(entity);

            _animatorManager = new IllusionaryWarriorAnimationManager((IllusionaryWarrior)entity, Image, this);
        }
    }
}
