/*
 * Ray bullet module with one shot offset fixed at construction; every strike uses that offset, and
 * it never changes afterwards because there is no rotation hook.
 */
using System;
using UnityEngine;
using Bravator.Core.Domain.Interfaces;

namespace SceneMain.Modules
{
    public class StaticRayBulletModule : BaseRayBulletModule
    {
        private readonly Vector3 _bulletOffset;

        /// <inheritdoc />
        public StaticRayBulletModule(Vector3 bulletOffset)
        {
            _bulletOffset = bulletOffset;
        }

        public void OnStrike(Guid callerId, IArrowInfo arrowInfo, ITarget target)
        {
            OnStrikeInner(callerId, arrowInfo, target, _bulletOffset);
        }
    }
}
