/*
 * Spawns pooled projectiles: each path takes a bullet from the main controller's bullet container
 * by the info's bullet code, then calls Activate with the shooter's aim component, a target (which
 * may be null), the info and a muzzle offset. Unit arrow strikes and heals arrive as mission
 * events registered in Awake. They go through ActivateBullet, which finds the shooter's aim
 * component by id in AimObserver.Aims. Tower shots and line area shots pass their aim component
 * directly and use fixed offsets. Of these paths, only a strike plays a sound.
 */
using System;
using Global;
using Bravator.Core.Common;
using Bravator.Core.Domain.Handlers;
using SceneMain.Prefabs.Bullets;
using Bravator.Core.Domain;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData;
using Bravator.Core.GameData.Collections.Prefabs;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using SceneMain.Components;
using SceneMain.Domain;
using SceneMain.Domain.Interfaces;
using SceneMain.Helpers;
using SceneMain.Messengers;
using SceneMain.Mb;
using SceneMain.Prefabs;
using UnityEngine;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.GameData.Enums.IDs;

namespace SceneMain
{
    public class ArrowController : EntityPrefab, IMissionEventConsumer<UnitArrowStrikeEventArgs>,
        IMissionEventConsumer<UnitArrowHealEventArgs>
    {
        /// <summary>
        /// Subscribes this instance to both arrow events, so the mission messenger drives the two
        /// Consume overloads below.
        /// </summary>
        private void Awake()
        {
            Core.MissionEnvironment.MissionMessenger.Register<UnitArrowStrikeEventArgs>(
                MissionEvent.UnitArrowStrike, this);
            Core.MissionEnvironment.MissionMessenger.Register<UnitArrowHealEventArgs>(
                MissionEvent.UnitArrowHeal, this);
        }

        /// <summary>
        /// The direct cast expects the bullet code to map to a LineAoEBulletPrefab; any other
        /// prefab type makes it throw InvalidCastException. No target is passed.
        /// </summary>
        public static void SpawnLineAoe(AimComponent caller, IArrowDamageInfo damageInfo, out LineAoEBulletPrefab bullet)
        {
            bullet =
                (LineAoEBulletPrefab)MainController.Instance.BulletsContainer.GetItem(damageInfo.BulletCode);
            bullet.Activate(caller, null, damageInfo, UiConstants.ArrowShotOffsets.GigaBravator);
        }

        public static IBulletPrefab SpawnTowerArrow(IAttackTarget attackTarget, IArrowDamageInfo damageInfo,
            AimComponent caller)
        {
            var bullet = MainController.Instance.BulletsContainer.GetItem(damageInfo.BulletCode);
            bullet.Activate(caller, attackTarget, damageInfo, UiConstants.ArrowShotOffsets.Tower);
            return bullet;
        }

        /// <summary>
        /// The damage source's id picks the shooter's aim component, and the offset depends on unit
        /// type and facing direction.
        /// </summary>
        public void Consume(UnitArrowStrikeEventArgs e)
        {
            ActivateBullet(e.DamageInfo, e.Target, e.DamageInfo.DamageSource.Id, 
                PrefabHelper.GetUnitBulletOffset(e.UnitType, e.UnitDirection));
            MainController.Instance.AudioController.PlayUnitArrowStrike();
        }

        
        /// <summary>
        /// Same routing as a strike, but the heal source's id picks the shooter, and no sound is
        /// played.
        /// </summary>
        public void Consume(UnitArrowHealEventArgs e)
        {
            ActivateBullet(e.HealInfo, e.Target, e.HealInfo.HealSource.Id, 
                PrefabHelper.GetUnitBulletOffset(e.UnitType, e.UnitDirection));
        }

        /// <summary>
        /// The cast throws InvalidCastException if the bullet code maps to a prefab that is not a
        /// RayBulletPrefab.
        /// </summary>
        public static RayBulletPrefab CreateRayBullet(Guid callerId, IArrowInfo arrowInfo, ITarget target, Vector3 bulletOffset)
        {
            return (RayBulletPrefab)ActivateBullet(arrowInfo, target, callerId, bulletOffset);
        }
        
        /// <summary>
        /// callerId must be present in AimObserver.Aims, because the shooter's aim component is
        /// read from it before the bullet is activated.
        /// </summary>
        private static IBulletPrefab ActivateBullet(IArrowInfo arrowInfo, ITarget target, Guid callerId, Vector3 bulletOffset)
        {
            var bullet = MainController.Instance.BulletsContainer.GetItem(arrowInfo.BulletCode);
            var caller = AimObserver.Aims[callerId];
            bullet.Activate(caller, target, arrowInfo, bulletOffset);
            return bullet;
        }
    }
}
