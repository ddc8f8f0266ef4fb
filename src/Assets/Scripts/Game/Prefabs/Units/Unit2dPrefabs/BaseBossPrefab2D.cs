/*
 * Base boss mirror, generic over its state enum and its serialized animator type. Init initialises
 * BossAnimator and subscribes to casting progress, which fills CastBar inversely. Die hides the
 * cast bar and the damage view. When the death animation ends, the win window is shown. OnDestroy
 * detaches the casting handler.
 */
using System;
using Bravator.Core.Domain.Enums;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.GameData.Enums;
using SceneMain.Prefabs.Interfaces;


namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public abstract class BaseBossPrefab2D<TStateCode, TAnimator> : BaseUnitPrefabWithRegularAnimator2D, IBossPrefab2D
    
        where TStateCode : Enum
        where TAnimator : BaseBossAnimator
    {
        #region Serialized Fields

        [UnityEngine.SerializeField] protected ValueBar CastBar;
        [UnityEngine.SerializeField] protected TAnimator BossAnimator;

        #endregion

        protected TStateCode CurrentState;

        private IBravatorBossUnit _unit;


        public override void Init(IUnit entity)
        {
            base.Init(entity);

            BossAnimator.Init(this);

            _unit = (IBravatorBossUnit)entity;
            // The handler reads _unit, so it is attached after the cast.
            _unit.OnCastingProgressChanged += CastingProgressChanged;
        }

        public override void OnDeathAnimationEnds()
        {
            MainController.Instance.WindowController.ShowWinWindow(1.0f);
        }

        private void CastingProgressChanged(float currentPercent)
        {
            // The bar shows the remaining share. For example, progress 0.25 gives a bar value of
            // 0.75.
            CastBar.UpdateBar(1f - currentPercent);
        }

        public override void Die()
        {
            base.Die();
            CastBar.gameObject.SetActive(false);
            DamageViewObject.gameObject.SetActive(false);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            _unit.OnCastingProgressChanged -= CastingProgressChanged;
        }
    }
}
