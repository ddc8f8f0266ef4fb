/*
 * Keeps at most one live ray bullet per module: the first strike creates it through
 * ArrowController, later strikes redirect that same bullet, and the bullet's OnUsed event clears
 * the slot so the next strike creates a new one.
 */
using System;
using Bravator.Core.Domain.Interfaces;
using SceneMain.Prefabs;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SceneMain.Modules
{
    public abstract class BaseRayBulletModule
    {
        private RayBulletPrefab _rayBulletPrefab;

        public void Destroyed()
        {
            if (_rayBulletPrefab != null)
            {
                _rayBulletPrefab.Deactivate();
            }
        }

        /// <summary>
        /// While a bullet exists, only damage or heal arrow info re-targets it with its element
        /// code; any other arrow info leaves the bullet as it is.
        /// </summary>
        protected void OnStrikeInner(Guid callerId, IArrowInfo arrowInfo, ITarget target, Vector3 bulletOffset)
        {
            if (_rayBulletPrefab != null)
            {
                if (arrowInfo is IArrowDamageInfo damageInfo)
                {
                    _rayBulletPrefab.RaySustain(target, damageInfo.Element.Code);
                }
                else if (arrowInfo is IArrowHealInfo healInfo)
                {
                    _rayBulletPrefab.RaySustain(target, healInfo.Element.Code);
                }
                return;
            }

            _rayBulletPrefab = ArrowController.CreateRayBullet(callerId, arrowInfo, target, bulletOffset);
            _rayBulletPrefab.OnUsed += RayBulletPrefabOnUsed;
        }

        protected void TryChangeBulletPrefabOffset(Vector3 bulletOffset)
        {
            if (_rayBulletPrefab != null)
            {
                _rayBulletPrefab.ChangeShotOffset(bulletOffset);
            }
        }

        /// <summary>
        /// Unsubscribes before clearing the field so the discarded bullet no longer calls back into
        /// this module.
        /// </summary>
        private void RayBulletPrefabOnUsed(object sender, EventArgs e)
        {
            _rayBulletPrefab.OnUsed -= RayBulletPrefabOnUsed;
            _rayBulletPrefab = null;
        }
    }
}
