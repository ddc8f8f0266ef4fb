/*
 * Adds the death animation for regular bosses: after the base Die, it enables animation mode and
 * fires the Die trigger.
 */
using System;
using UnityEngine;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public abstract class RegularBossPrefab2D<TStateCode> : BaseBossPrefab2D<TStateCode, RegularBossAnimator> where TStateCode : Enum
    {
        public override void Die()
        {
            base.Die();

            EnableAnimationMode();
            BossAnimator.SetTrigger("Die",false);
        }
    }
}
