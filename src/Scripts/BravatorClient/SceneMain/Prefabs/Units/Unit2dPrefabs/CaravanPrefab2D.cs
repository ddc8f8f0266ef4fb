/*
 * Keeps a caravan unit's 2D animation in step with its state. The state is applied once in Init,
 * again on every state change event and again when the prefab is restored. The handler is removed
 * in OnDestroy.
 */
using Coffee.UI;
using Bravator.Core.Domain.EventArguments;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.GameData.Enums;
using Bravator.Core.Domain.Units.Caravan;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace SceneMain.Prefabs.Units.Unit2dPrefabs
{
    public partial class CaravanPrefab2D : BaseUnitPrefabWithRegularAnimator2D
    {
        private CaravanUnit _unit;

        public override void Init(IUnit entity)
        {
            base.Init(entity);
            _unit = (CaravanUnit)entity;
            UnitUpdateOnStateChanged(_unit.CurrentState);
            _unit.OnStateChanged += UnitOnStateChanged;
        }

        private void UnitOnStateChanged(object sender, StateChangedEventArgs e)
        {
            UnitUpdateOnStateChanged(e.State);
        }

        private void UnitUpdateOnStateChanged(IState state)
        {
            // Only the Idle code of the default unit state type gives the idle animation; any
            // other code, or a state of another code type, plays the action animation.
            if (state is IState<Bravator.Core.Domain.Units.DefaultBravator.DefaultBravatorUnitStateCode> { Code: Bravator.Core.Domain.Units.DefaultBravator.DefaultBravatorUnitStateCode.Idle })
            {
                IdleState();
            }
            else
            {
                ActionState();
            }
        }

        public override void Restored()
        {
            base.Restored();
            UnitUpdateOnStateChanged(_unit.CurrentState);
        }
        
        public override void OnDestroy()
        {
            base.OnDestroy();
            _unit.OnStateChanged -= UnitOnStateChanged;
        }
    }
}
