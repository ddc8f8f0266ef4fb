/*
 * Drives the on-screen view of the BossWizdomiac unit from its state changes. Init subscribes to
 * the unit's state events. Each change records the new state code, shows the cast bar only while
 * preparing and the boss image in every state but None, then triggers the animator action for
 * Idle, StartPreparing or Attack. OnDestroy removes the subscription.
 */
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Units.BaseBoss;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Units.BossWizdomiac;
using SceneMain.Prefabs.Units.Unit2dPrefabs;

namespace Assets.Scripts.SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public class BossWizdomiacPrefab2D : RegularBossPrefab2D<RegularBossStateCode>
    {
        private BossWizdomiacUnit _unit;

        public override void Init(IUnit entity)
        {
            base.Init(entity);
            // The cast throws if the entity is not this boss's unit type.
            _unit = (BossWizdomiacUnit)entity;
            _unit.OnStateChanged += UnitOnStateChanged;

            UpdateView();
        }

        private void UnitOnStateChanged(object sender, StateChangedEventArgs e)
        {
            // The state object is cast to the regular-boss state interface to read its code;
            // visibility is updated before the animator reacts.
            CurrentState = ((IState<RegularBossStateCode>)e.State).Code;
            UpdateView();
            
            // Any state other than these three only changes visibility.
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
            CastBar.gameObject.SetActive(CurrentState == RegularBossStateCode.StartPreparing);
            Image.gameObject.SetActive(CurrentState != RegularBossStateCode.None);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // _unit is only set by Init, which must have run before destruction for this line to
            // work.
            _unit.OnStateChanged -= UnitOnStateChanged;
        }
    }
}
