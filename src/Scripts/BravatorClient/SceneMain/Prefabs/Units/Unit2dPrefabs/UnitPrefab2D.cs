/*
 * Renders bravator-type units in 2D and routes their events to per-type helpers. Init subscribes
 * to state changes, picks an animator manager from the unit type, hooks strike events when the
 * unit is a damage source and sets up the fog eyes. State changes, rotation and destruction are
 * then forwarded to that manager and, for the medevac type only, to a ray bullet module. OnDestroy
 * undoes the subscriptions and disposes the animator manager and fog renderer.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.Domain.Units.DefaultBravator;
using SceneMain.Components.Animations;
using SceneMain.Components.Animations.DefaultBravator;
using SceneMain.Components.Animations.DemolisherBravator;
using SceneMain.Components.Animations.MedevacBravator;
using SceneMain.Components.Animations.TrojanBravator;
using SceneMain.Modules;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public class UnitPrefab2D : BaseUnitPrefab2D
    {
        [SerializeField] private SpriteRenderer _fogEyes;
        
        private IEntityWithStates _unit;
        private IAnimatorManager _animatorManager;
        private OverFogRendererComponent _overFogRendererComponent;
        private DynamicRayBulletModule _dynamicRayBulletModule;

        public override void Init(IUnit unit)
        {
            base.Init(unit);

            // The unit must implement both IEntityWithStates and IBaseBravatorUnit, otherwise the
            // casts here throw.
            _unit = (IEntityWithStates)unit;
            _unit.OnStateChanged += OnStateChanged;

            var bravatorUnit = (IBaseBravatorUnit)unit;

            switch (unit.Data.UnitType)
            {
                case UnitType.DefaultBravator:
                case UnitType.EliteBravator:
                    _animatorManager = new DefaultBravatorAnimatorManager<DefaultBravatorUnit>(bravatorUnit, this, Image);
                    break;
                case UnitType.ArcherBravator:
                    _animatorManager =
                        new DefaultBravatorAnimatorManager<Bravator.Core.Domain.Units.ArcherBravatorUnit>(bravatorUnit, this,
                            Image);
                    break;
                case UnitType.TrojanBravator:
                    _animatorManager = new TrojanBravatorAnimatorManager(bravatorUnit, this, Image);
                    break;
                case UnitType.DemolisherBravator:
                    _animatorManager = new DemolisherBravatorAnimatorManager(bravatorUnit, this, Image);
                    break;
                // Only this type creates the ray bullet module and draws on the FlyUnits sorting
                // layer. For every other type, the null-conditional calls on the module do
                // nothing.
                case UnitType.MedevacBravator:
                    _animatorManager = new MedevacBravatorAnimatorManager(bravatorUnit, this, Image);
                    _dynamicRayBulletModule = new DynamicRayBulletModule(bravatorUnit.Data.UnitType);
                    SetCustomSortingLayer("FlyUnits");
                    break;
                // Any unit type not listed here is rejected with NotImplementedException.
                default:
                    throw new System.NotImplementedException();
            }
            if (_unit is IDamageSource damageSource)
                damageSource.OnStrike += OnStrike;

            _overFogRendererComponent = new OverFogRendererComponent(_fogEyes, bravatorUnit, true);
            // Places the fog eyes straight above the pivot, at the height given by the unit's
            // BravatorEyesHeight attribute.
            _fogEyes.transform.localPosition = new Vector3(0, ((IEntityWithAttributes)bravatorUnit).GetAttributeValue<float>(AttributeEnum.BravatorEyesHeight), 0);
        }

        private void OnStrike(object sender, Bravator.Core.Domain.EventArguments.StrikeEventArgs e)
        {
            // Only arrow damage reaches the ray module; other damage types are ignored.
            if (e.DamageInfo.DamageType != DamageType.Arrow)
                return;
            var arrowDamageInfo = (IArrowDamageInfo)e.DamageInfo;
            _dynamicRayBulletModule?.OnStrike(Unit.Id, arrowDamageInfo, e.Target, Unit2dDirection);
        }
        public override void OnDoctor(IHealInfo healInfo, ITarget healTarget)
        {
            base.OnDoctor(healInfo, healTarget);
            // Non-arrow heals stop after the base handling; arrow heals are passed to the ray
            // module as if they were strikes.
            if (healInfo.HealType != HealType.Arrow)
            {
                return;
            }
            _dynamicRayBulletModule?.OnStrike(Unit.Id, (IArrowHealInfo)healInfo, healTarget, Unit2dDirection);
        }

        private void OnStateChanged(object sender, Bravator.Core.Domain.EventArguments.StateChangedEventArgs e)
        {
            _animatorManager.StateChanged(e.State);
        }

        public override void RotateUnit(Bravator.Core.GameData.Enums.Direction direction)
        {
            base.RotateUnit(direction);

            _animatorManager.Rotated(direction);
            _dynamicRayBulletModule?.Rotated(direction);
        }
        
        /// <summary>
        /// Empty override, so a cast call has no effect on this prefab.
        /// </summary>
        public override void Cast(bool value){}
        
        public override void Destroyed()
        {
            base.Destroyed();

            _animatorManager.Destroyed();
            _dynamicRayBulletModule?.Destroyed();
        }

        /// <summary>
        /// Detaches the handlers added in Init and disposes both helpers. Init must have run first,
        /// because these fields are only set there.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            
            _unit.OnStateChanged -= OnStateChanged;
            if (_unit is IDamageSource damageSource)
                damageSource.OnStrike -= OnStrike;
            _animatorManager.Dispose();
            _overFogRendererComponent.Dispose();
        }
    }
}
