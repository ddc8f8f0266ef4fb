/*
 * Sets up the boreal warrior prefabs. Init picks an animator manager and an intention animation
 * manager by unit type. BorealDruid and BorealAssassin also get a ray bullet module that draws
 * arrow strikes and long-distance heals. Other types get the default managers and no module, so
 * the module calls do nothing for them. Strike events are subscribed in Init and removed in
 * Destroyed, and rotations reach the module after the animator manager has handled them.
 */
using Assets.Scripts.Utils.Animator;
using Enums;
using JetBrains.Annotations;
using Bravator.Core.Common.Pools;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units;
using Bravator.Core.GameData.Enums;
using Bravator.Core.Rms;
using SceneMain.Components.Animations;
using SceneMain.Components.Animations.BorealDruidUnit;
using SceneMain.Components.Animations.DefaultBorealUnit;
using SceneMain.Modules;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public sealed class BorealWarriorPrefab2D : BaseUnitPrefabWithAnimatorManager2D
    {
        [SerializeField] private SimpleSpriteAnimatorComponent _intentionSpriteAnimatorComponent;
        private IBorealUnit _borealUnit;
        private IAnimatorManager _animatorManager;

        private IBorealUnitIntentionAnimationManager _intentionAnimationManager;

        /// <summary>
        /// Null for unit types other than druid and assassin, so every use goes through a
        /// null-conditional call.
        /// </summary>
        [CanBeNull] private DynamicRayBulletModule _dynamicRayBulletModule;

        protected override IAnimatorManager AnimatorManager => _animatorManager;
        /// <summary>
        /// Ranks above the base priority of 1.
        /// </summary>
        public override int SelectPriority => 4;

        public override void Init(IUnit entity)
        {
            base.Init(entity);

            _borealUnit = (IBorealUnit)entity;
            switch (entity.Data.UnitType)
            {
                case UnitType.BorealDruid:
                    _animatorManager = new BorealDruidUnitAnimatorManager(_borealUnit, Image, this);
                    _intentionAnimationManager =
                        new BorealDruidUnitIntentionAnimationManager(_borealUnit,
                            _intentionSpriteAnimatorComponent);
                    
                    _dynamicRayBulletModule = 
                        new DynamicRayBulletModule(_borealUnit.Data.UnitType);
                    
                    break;
                case UnitType.BorealAssassin:
                    _animatorManager = new DefaultBorealUnitAnimatorManager(_borealUnit, Image, this);
                    _intentionAnimationManager =
                        new DefaultBorealUnitIntentionAnimationManager(_borealUnit,
                            _intentionSpriteAnimatorComponent);
                    
                    _dynamicRayBulletModule = 
                        new DynamicRayBulletModule(_borealUnit.Data.UnitType);
                    
                    break;
                default:
                    _animatorManager = new DefaultBorealUnitAnimatorManager(_borealUnit, Image, this);
                    _intentionAnimationManager =
                        new DefaultBorealUnitIntentionAnimationManager(_borealUnit,
                            _intentionSpriteAnimatorComponent);
                    break;
            }

            // Rotation runs only after the managers exist, because the animator-manager base
            // forwards every rotation to AnimatorManager; it also sets the starting facing to
            // Bottom.
            RotateUnit(Direction.Bottom);

            ((IDamageSource)_borealUnit).OnStrike += OnStrike;
        }

        private void OnStrike(object sender, StrikeEventArgs e)
        {
            // Only arrow damage is drawn; the info is then cast to IArrowDamageInfo and handed to
            // the module with this unit's id and current facing.
            if (e.DamageInfo.DamageType != DamageType.Arrow)
            {
                return;
            }

            var arrowDamageInfo = (IArrowDamageInfo) e.DamageInfo;
            _dynamicRayBulletModule
                ?.OnStrike(Unit.Id, arrowDamageInfo, e.Target, Unit2dDirection);
        }

        public override void OnDoctor(IHealInfo healInfo, ITarget healTarget)
        {
            base.OnDoctor(healInfo, healTarget);
            // Only long-distance heals are drawn, reusing the module's strike path with the arrow
            // heal info.
            if (healInfo.HealType != HealType.LongDistance)
            {
                return;
            }

            var arrowHealInfo = (IArrowHealInfo) healInfo;
            _dynamicRayBulletModule
                ?.OnStrike(Unit.Id, arrowHealInfo, healTarget, Unit2dDirection);
        }

        /// <summary>
        /// Lets the intention animation react when the unit's target changes.
        /// </summary>
        public void OnTargetChanged()
        {
            _intentionAnimationManager.OnTargetChanged();
        }

        public override void RotateUnit(Direction direction)
        {
            base.RotateUnit(direction);
            _dynamicRayBulletModule?.Rotated(direction);
        }

        public override void Destroyed()
        {
            base.Destroyed();
            // The strike handler is removed here, when the prefab is marked destroyed, rather than
            // in OnDestroy.
            _dynamicRayBulletModule?.Destroyed();

            ((IDamageSource)_borealUnit).OnStrike -= OnStrike;
        }

        public void OnSoulsCountAdded(int count)
        {
            // Shows a Soul sign carrying the number of souls just added.
            AddReusableSign(SignType.Soul, count);
        }
    }
}
