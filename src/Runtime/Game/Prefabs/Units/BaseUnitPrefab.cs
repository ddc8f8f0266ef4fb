/*
 * Base 3D prefab tying a domain unit to its 2D mirror. Init stores the unit, then initialises
 * aiming and the mirror, scales the object and reports its position back. It then picks a physics
 * layer from the unit type. Destroyed acts only on units marked to die during an active mission:
 * player-side units are deactivated, and others raise a PrefabDisposed event carrying the unit id
 * and prefab type. Disposed raises that event whenever the mission is active. OnDestroy expects
 * SetEventsMediator to have been called and tells the mediator to drop the prefab.
 */
using System;
using Global;
using Bravator.Core.Domain;
using Bravator.Core.Domain.Buffs;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Interfaces.Mediators;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.Common.Extensions;
using SceneMain.Components;
using SceneMain.Helpers;
using SceneMain.Messengers;
using SceneMain.Prefabs.Interfaces;
using SceneMain.Prefabs.Units.Unit2dPrefabs;
using UnityEngine;
using Utils;

namespace SceneMain.Prefabs.Units
{
    public abstract class BaseUnitPrefab : EntityPrefab, IEntity3dPrefab, IIndicatorVictim
    {
        private IUnitEventsMediator _eventsMediator;
        
        public IUnit Unit;
        public IBaseUnitPrefab2D UnitMirror;

        public AimComponent AimComponent;

        /// <summary>
        /// The cast throws when Unit.Data is not a BaseUnitModel.
        /// </summary>
        protected BaseUnitModel Model => (BaseUnitModel)Unit.Data;

        /// <summary>
        /// Domain position converted into map space.
        /// </summary>
        public Vector2 Position => Unit.Position.ToVector3().ConvertToMap();

        public virtual void Init<T>(IUnit unit, T unitMirror) where T : class, IEntityPrefab, IBaseUnitPrefab2D
        {
            base.Init();

            Unit = unit;
            AimComponent.Init(unit);
            UnitMirror = unitMirror;
            UnitMirror.Init(unit);

            var unitScale = unit.GetAttributeValue<float>(AttributeEnum.Scale);
            // The scale multiplies the current local scale. A prefab at 2 with Scale 1.2 becomes
            // 2.4, and a second Init compounds it again.
            gameObject.transform.localScale *= unitScale;

            // The unit learns its starting position before the first tick.
            Unit.UpdatePosition(transform.position);
            
            InitLayer(unit);
        }

        private void InitLayer(IUnit unit)
        {
            switch (unit.Data.UnitType)
            {
                case UnitType.RegularFly:
                    gameObject.layer = UiConstants.Layers.Fly3D;
                    break;
                case UnitType.RegularBravator:
                case UnitType.EliteBravator:
                case UnitType.BravatorFinal:
                case UnitType.BravatorTreeFinalPhase2:
                case UnitType.BravatorDark:
                case UnitType.BravatorAncient:
                    gameObject.layer = UiConstants.Layers.BorealWarriors3D;
                    break;

                case UnitType.Infantry:
                case UnitType.Spearman:
                case UnitType.Barrel:
                    gameObject.layer = UiConstants.Layers.Warriors3D;
                    break;

                case UnitType.RegularBravatorSand:
                case UnitType.RegularBravatorSky:
                case UnitType.RegularBravatorMud:
                case UnitType.RegularBravatorDark:
                case UnitType.RegularBravatorCastleFireproof:
                case UnitType.RegularBravatorTreeFogByCd:
                case UnitType.RegularBravatorTreeFogByMe:
                case UnitType.RegularBravatorTreeFogByPair:
                case UnitType.BravatorMissionTwo:
                case UnitType.BravatorMissionThreeShadow:
                case UnitType.BravatorTrees:
                case UnitType.BravatorTreeForBosses:
                case UnitType.BravatorTreeResilient:
                    gameObject.layer = UiConstants.Layers.Bravator3D;
                    break;
                // A unit type without a case throws, so new types need a layer here.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public virtual void Destroyed()
        {
            // Units not yet marked to die, or any unit once the mission is inactive, are left
            // untouched.
            if (Unit.AliveState != AliveState.MarkedToDie || !Core.MissionEnvironment.IsActive)
            {
                return;
            }

            // Player-side units are hidden and skip the dispose event.
            if (Unit.IsOnPlayerSide)
            {
                DeactivateGameObject();
                return;
            }

            InvokePrefabDispose();
        }

        public void Disposed()
        {
            if (Core.MissionEnvironment.IsActive)
            {
                InvokePrefabDispose();
            }
        }

        protected void UpdateMirror()
        {
            UnitMirror.MoveTo(transform.position.ConvertToMap());
        }

        private void DeactivateGameObject()
        {
            // A destroyed Unity object compares equal to null, so this reports the unit code
            // instead of failing inside SetActive.
            if (gameObject == null)
            {
                throw new ArgumentNullException(nameof(gameObject), $"BaseUnitPrefab - trying to access destroyed object {Unit.Data.Code}");
            }

            gameObject.SetActive(false);
        }

        private void InvokePrefabDispose()
        {
            var prefabType = PrefabHelper.GetPrefabType(Unit.Data.UnitType, true);
            
            UiMessenger.Instance.Invoke(new PrefabDisposedEventArgs(Unit.Id, prefabType));
        }

        public void SetEventsMediator(IBaseEntityEventsMediator eventsMediator)
        {
            // Throws when the mediator is not an IUnitEventsMediator.
            _eventsMediator = (IUnitEventsMediator)eventsMediator;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            _eventsMediator.RemovePrefab();
            _eventsMediator = null;
        }
    }
}
