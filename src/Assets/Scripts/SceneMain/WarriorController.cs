/*
 * Keeps the warrior container in step with the mission. It creates a view for each spawned unit of
 * a listed type and removes a 2D or 3D view when the UI reports a disposed prefab. Awake
 * subscribes to both sources after base.Awake, and OnDestroy undoes both.
 */
using System.Collections.Generic;
using Core;
using Bravator.Core.Domain.Interfaces;
using Bravator.Core.Domain.Messengers;
using Bravator.Core.Domain.Messengers.MissionConsumers;
using Bravator.Core.GameData.Records;
using SceneMain.Components;
using SceneMain.Messengers;
using UnityEngine;
using Bravator.Core.GameData.Enums;
using SceneMain.HUD;
using Bravator.Core.Common.Extensions;

namespace SceneMain
{
    public class WarriorController : MissionMonoBehaviour, IConsumer<PrefabDisposedEventArgs, UiEvent>
    {
        public override void Awake()
        {
            base.Awake();
            // The cast pins this object to the IConsumer<PrefabDisposedEventArgs, UiEvent>
            // interface when Register is resolved.
            UiMessenger.Instance.Register(UiEvent.PrefabDisposed, (IConsumer<PrefabDisposedEventArgs, UiEvent>) this);
            MissionEnvironment.MissionMessenger.OnUnitSpawned += OnUnitSpawned;
        }
        
        public void Consume(PrefabDisposedEventArgs eventArgs)
        {
            // Only Warrior2d and Warrior3d are handled, and each goes to its own removal call.
            // Other prefab types are ignored.
            switch(eventArgs.Type)
            {
                case Enums.EntityPrefabType.Warrior2d:
                    MainController.Instance.WarriorContainer.RemoveMirrorItem(eventArgs.Id);
                    break;
                case Enums.EntityPrefabType.Warrior3d:
                    MainController.Instance.WarriorContainer.Remove3DItem(eventArgs.Id);
                    break;
            }
        }

        private void OnUnitSpawned(IUnit unit)
        {
            // Nine unit types get a view at the unit's position converted to Vector3. Any other
            // unit type is spawned without one.
            switch (unit.Data.UnitType)
            {
                case (UnitType.Warrior):
                case (UnitType.Infantry):
                case (UnitType.GoblinMedic):
                case (UnitType.GoblinWarrior):

                case (UnitType.Wizard):
                case (UnitType.Hunter):
                case (UnitType.Dwarf):
                case (UnitType.Knight):
                case (UnitType.Medevac):
                    MainController.Instance.WarriorContainer.CreateAndInit(unit, unit.Position.ToVector3());
                    break;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();            
            // The null-conditional skips removal when the UI messenger instance is already gone
            // during teardown.
            UiMessenger.Instance?.Remove(UiEvent.PrefabDisposed, this);

            // The spawn handler is only unhooked while the mission environment is still active.
            if(MissionEnvironment.IsActive)
            {
                MissionEnvironment.MissionMessenger.OnUnitSpawned -= OnUnitSpawned;
            }
        }
    }
}
