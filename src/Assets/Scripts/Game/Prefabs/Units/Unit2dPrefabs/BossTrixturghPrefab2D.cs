/*
 * Drives the on-screen view of the BossTrixturgh unit from that unit's events. Init casts the
 * unit, subscribes to its state-change and card-stolen events, and syncs visibility. Each state
 * change records the new state code, toggles the cast bar and boss image, and fires the animator
 * action for that state. A stolen card plays a steal animation keyed by the card's guid. OnDestroy
 * unsubscribes both handlers, and the end of the death animation first stops any steal animation.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.Domain.Units.BossTrixturgh;
using Bravator.Core.Domain.EventArguments;
using SceneMain.Prefabs.Units.Unit2dPrefabs;


namespace Assets.Scripts.SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public class BossTrixturghPrefab2D : RegularBossPrefab2D<RegularBossStateCode>
    {
        private BossTrixturghUnit _unit;
        private BossTrixturghAnimator _bossAnimator;
        
        public override void Init(IUnit entity)
        {
            base.Init(entity);
            // The cast throws for any other unit type; _bossAnimator is only assigned at the end
            // of Init, so CardStolen depends on Init having finished.
            _unit = (BossTrixturghUnit)entity;
            _unit.OnStateChanged += UnitOnStateChanged;
            _unit.OnCardStolen += CardStolen;

            UpdateView();
            _bossAnimator = (BossTrixturghAnimator)BossAnimator;
        }

        private void CardStolen(object sender, CardStolenEventArgs e)
        {
            _bossAnimator.ShowStealAnimation(e.CardGuid);
        }

        private void UnitOnStateChanged(object sender, StateChangedEventArgs e)
        {
            // The state object is cast to the regular-boss state interface to read its code, and
            // UpdateView runs before the switch so visibility matches the new state before any
            // animation starts.
            CurrentState = ((IState<RegularBossStateCode>)e.State).Code;
            UpdateView();

            // States not listed here only change visibility.
            switch (CurrentState)
            {
                case RegularBossStateCode.Idle:
                    BossAnimator.PreparingAnimation();
                    break;
                case RegularBossStateCode.StartPreparing:
                    BossAnimator.TryHidePreparingPlacePrefab();
                    BossAnimator.SetTrigger("Preparing", true);
                    break;
                case RegularBossStateCode.Attack:
                    BossAnimator.SetTrigger("Jump", true);
                    break;
            }
        }
        
        private void UpdateView()
        {
            // The cast bar shows only during StartPreparing, and the boss image is hidden only in
            // the None state.
            CastBar.gameObject.SetActive(CurrentState == RegularBossStateCode.StartPreparing);
            Image.gameObject.SetActive(CurrentState != RegularBossStateCode.None);
        }
        
        public override void OnDeathAnimationEnds()
        {
            // The steal animation is stopped before the base death handling runs.
            _bossAnimator.TryDeactivateStealAnimation(false);
            base.OnDeathAnimationEnds();
        }
        
        public override void OnDestroy()
        {
            base.OnDestroy();
            _unit.OnStateChanged -= UnitOnStateChanged;
            _unit.OnCardStolen -= CardStolen;
        }
    }
}
